using System.Diagnostics;
using Process = System.Diagnostics.Process;

namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

/// <summary>
/// Wrapper over starting a process, so a substitute can replace it.
/// </summary>
public interface IStaticProcess
{
    
    IProcess Start(ProcessStartInfo processStartInfo);   

}
