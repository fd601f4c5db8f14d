/*
 * Execute takes no arguments, so AppBuilder must be set before it runs; a StepNumber is also
 * exposed.
 */
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Mvc.Core.Startup.StartupSteps
{
    public interface IStartupStep
    {
        int StepNumber { get; }
        IApplicationBuilder AppBuilder { get; set; }

        void Execute();
    }
}
