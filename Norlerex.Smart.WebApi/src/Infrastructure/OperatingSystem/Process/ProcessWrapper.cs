/*
 * Adapts System.Diagnostics.Process to IProcess. WaitForExit returns false if the process is still
 * running when the timeout in milliseconds runs out.
 */
using System;
using System.Diagnostics;

namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

public class ProcessWrapper : IProcess
{
    private readonly System.Diagnostics.Process Process;

    public ProcessWrapper(System.Diagnostics.Process process)
    {
        this.Process = process;
    }

    public bool WaitForExit(int milliseconds) => Process.WaitForExit(milliseconds);
}
