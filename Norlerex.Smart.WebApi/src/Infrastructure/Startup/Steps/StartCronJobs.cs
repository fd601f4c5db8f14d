/*
 * Starts the cron job service at startup; since CronJobService is registered as a singleton, this
 * starts the same instance the rest of the application resolves.
 */
using Norlerex.Smart.WebApi.Infrastructure.Cronologic;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class StartCronJobs : IAsyncStartupStep {
    private readonly CronJobService CronJobService;
    public int StepNumber { get => 999; }
    public IApplicationBuilder AppBuilder { get; set; }

    public StartCronJobs(CronJobService cronJobService) {
        CronJobService = cronJobService;
    }


    public Task Execute() {
        CronJobService.Start();
        return Task.CompletedTask;
    }
}
