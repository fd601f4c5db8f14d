/*
 * Interface for starting an operating system process, which returns it as an IProcess.
 */
using System;
using System.Diagnostics;

namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

public interface IStaticProcess
{
    IProcess Start(ProcessStartInfo processStartInfo);
}
