/*
 * Runs one update check during startup and discards any exception it throws, so a failed check
 * does not stop startup; the returned update state is not used.
 */
using Norlerex.Smart.WebApi.Infrastructure.Update;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class CheckForUpdate : IAsyncStartupStep {
    private readonly IUpdateCheckExecutor UpdateCheckExecutor;
    public int StepNumber { get => 999; }
    public IApplicationBuilder AppBuilder { get; set; }

    public CheckForUpdate(IUpdateCheckExecutor updateCheckExecutor) {
        UpdateCheckExecutor = updateCheckExecutor;
    }

    public Task Execute() {
        try {
            UpdateCheckExecutor.CheckForUpdate();
        } catch {

        }

        return Task.CompletedTask;
    }
}
