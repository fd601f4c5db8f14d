/*
 * Hosted service that, when the host starts, resolves every IAsyncStartupStep from a service scope
 * it creates in its constructor and keeps in a field. It runs the steps one at a time in ascending
 * StepNumber and prints how long each took. StopAsync does nothing.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.HostedService;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class StartServicesForProcess : IHostedService
{
    private readonly IServiceScope Scope;
    private readonly Stopwatch Stopwatch = new();

    public StartServicesForProcess(IServiceProvider serviceProvider)
    {
        this.Scope = serviceProvider.CreateScope();
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        var startupSteps = this.Scope.ServiceProvider.GetServices<IAsyncStartupStep>();
        // OrderBy is a stable sort, so steps with the same StepNumber keep the order in which they
        // were resolved.
        var orderedSteps = startupSteps.OrderBy(x => x.StepNumber);

        this.Stopwatch.Reset();
        this.Stopwatch.Start();

        foreach (var step in orderedSteps)
        {
            await step.Execute();
            StopWatch(step.GetType().Name);
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    private void StopWatch(string message)
    {
        // Stopping, printing and restarting after each step makes each figure the time of that
        // step alone: steps that finish 120 ms and 300 ms after the start print 120 and 180.
        this.Stopwatch.Stop();
        Console.WriteLine($"  Loaded {message} in {this.Stopwatch.Elapsed.TotalMilliseconds} milliseconds");
        this.Stopwatch.Reset();
        this.Stopwatch.Start();
    }
}
