/*
 * At host start-up, resolves every registered IAsyncStartupStep from a dedicated scope and runs
 * them one at a time in ascending StepNumber order, printing how long each step took. The scope is
 * created in the constructor and held for the service's lifetime. StopAsync does nothing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Norlerex.Pks.WebApi.Infrastructure.HostedService
{
    public class StartServicesForProcess : IHostedService
    {
        private readonly IServiceScope Scope;

        private readonly Stopwatch Stopwatch = new Stopwatch();
        
        public StartServicesForProcess(IServiceProvider serviceProvider)
        {
            Scope = serviceProvider.CreateScope();
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            var startupSteps = Scope.ServiceProvider.GetServices<IAsyncStartupStep>();
            // OrderBy is stable, so steps that share a StepNumber keep the order in which
            // GetServices returned them.
            var orderedSteps = startupSteps.OrderBy(x => x.StepNumber);
            
            Stopwatch.Reset();
            Stopwatch.Start();

            foreach (var step in orderedSteps)
            {
                await step.Execute();

                StopWatch(step.GetType().Name);
            }
        }

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        private void StopWatch(string message)
        {
            // Each timing covers one step only, because the stopwatch is reset and restarted after
            // every print.
            Stopwatch.Stop();
            Console.WriteLine($"  Loaded {message} in {Stopwatch.Elapsed.TotalMilliseconds} milliseconds");
            
            Stopwatch.Reset();
            Stopwatch.Start();

        }
    }
}
