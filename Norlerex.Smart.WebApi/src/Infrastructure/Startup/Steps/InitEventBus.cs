/*
 * Resolves the async subscription service and initialises it once at startup with the application
 * name and the service provider.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class InitEventBus : IAsyncStartupStep {
    private readonly IServiceProvider ServiceProvider;
    /// <summary>
    /// StepNumber 1000 is higher than that of every other step shown here, whose values range from
    /// 0 to 999.
    /// </summary>
    public int StepNumber { get => 1000; }
    public IApplicationBuilder AppBuilder { get; set; }

    public InitEventBus(IServiceProvider serviceProvider) {
        ServiceProvider = serviceProvider;
    }

    public Task Execute() {
        var asyncSubscriptionService = (IAsyncSubscriptionService) ServiceProvider.GetService(typeof(IAsyncSubscriptionService));
        asyncSubscriptionService.Init("Norlerex.Smart.WebApi", ServiceProvider);

        return Task.CompletedTask;
    }
}
