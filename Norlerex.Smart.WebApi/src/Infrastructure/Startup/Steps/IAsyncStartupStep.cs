/*
 * A startup step with an order number, a settable application builder and asynchronous execution.
 */
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public interface IAsyncStartupStep
{
    int StepNumber { get; }
    IApplicationBuilder AppBuilder { get; set; }
    Task Execute();
}
