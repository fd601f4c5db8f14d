/*
 * Registers the cron job service and its execution component as singletons, so one instance of
 * each lives for the whole process, and the two jobs as transient, so every resolution creates a
 * fresh job object.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Infrastructure.Cronologic;
using Norlerex.Smart.WebApi.Infrastructure.Cronologic.Cronjobs;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public sealed class Cronologic : IServiceRegistration {
    public int StepNumber { get => 100; }

    public void Register(IServiceCollection services) {
        services.AddSingleton<CronJobService>();
        services.AddSingleton<CronJobServiceExecution>();

        services.AddTransient<VerifyLicenceAndStopServerIfNecessary>();
        services.AddTransient<EnsureNoDateTimeManipulation>();
    }
}
