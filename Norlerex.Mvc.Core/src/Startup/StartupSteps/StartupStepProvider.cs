/*
 * Resolves every IStartupStep through the type loader and gives each step the same application
 * builder before returning them, so the steps can configure the pipeline when they run later.
 */
using System.Collections.Generic;
using System.Linq;

using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

using Microsoft.AspNetCore.Builder;

namespace Norlerex.Mvc.Core.Startup.StartupSteps
{
    public class StartupStepProvider
    {
        private readonly IApplicationBuilder App;
        private readonly ITypeLoader TypeLoader;

        public StartupStepProvider(IApplicationBuilder app, ITypeLoader typeLoader)
        {
            App = app;
            TypeLoader = typeLoader;
        }

        public IList<IStartupStep> LoadStartupSteps()
        {
            // ToList materialises the steps once, so the AppBuilder assigned below stays on the
            // instances that are returned.
            List<IStartupStep> startupSteps = TypeLoader.LoadAndResolve<IStartupStep>().ToList();
            foreach (IStartupStep step in startupSteps)
            {
                step.AppBuilder = App;
            }

            return startupSteps;
        }
    }
}
