/*
 * Default IStaticProcess that starts a real process with Process.Start and wraps what it returns
 * in a ProcessWrapper.
 */
using System;
using System.Diagnostics;

namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

public class StaticProcess : IStaticProcess
{
    public IProcess Start(ProcessStartInfo processStartInfo)
    {
        // Process.Start can return null when it starts no new process, and the wrapper is built
        // anyway.
        var process = System.Diagnostics.Process.Start(processStartInfo);
        return new ProcessWrapper(process);
    }
}
