/*
 * Waits up to a given number of milliseconds for a process to exit.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

public interface IProcess
{
    bool WaitForExit(int milliseconds);
}
