/*
 * Startup step that fetches the async subscription service from the injected provider and
 * initializes it with a fixed assembly name and that same provider, then returns a finished task.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    /// <summary>
    /// Step 1000. Subscribes event consumers found in the named assembly, such as ProcessModel for
    /// ChangeProcessState.
    /// </summary>
    public class InitEventBus : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 1000; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public InitEventBus(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public Task Execute()
        {
            // GetService returns null when the service isn't registered; the Init call below would
            // then throw.
            var asyncSubscriptionService = (IAsyncSubscriptionService) ServiceProvider.GetService(typeof(IAsyncSubscriptionService));
            asyncSubscriptionService.Init("Norlerex.Pks.WebApi", ServiceProvider);
            // Nothing here is awaited, so the step reports completion as soon as Init returns.
            return Task.CompletedTask;
        }
    }
}
