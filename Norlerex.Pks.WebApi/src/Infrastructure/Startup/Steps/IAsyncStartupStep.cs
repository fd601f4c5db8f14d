/*
 * Startup step contract: an ordering number, a settable application builder, and an asynchronous
 * Execute.
 */
using Microsoft.AspNetCore.Builder;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public interface IAsyncStartupStep
    {
        int StepNumber { get; }

        IApplicationBuilder AppBuilder { get; set; }

        Task Execute();
    }
}
