/*
 * Runs the startup steps synchronously in a fixed order, regardless of constructor parameter
 * order: translation wiring first, then the hub connection, then warm-up. An exception from one
 * step stops the rest.
 */
using Norlerex.Smart.Website.Infrastructure.Startup.Steps;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Startup
{
    public sealed class StartupStepsExection
    {
        private readonly List<IStartupStep> StartupSteps = new List<IStartupStep>();

        public StartupStepsExection(SetTranslationServiceDependencies translationService, WarmupServicesStartupTask warmupServices, StartupDataHubConfiguration hub)
        {
            StartupSteps.Add(translationService);
            StartupSteps.Add(hub);
            StartupSteps.Add(warmupServices);
        }

        public void Execute()
        {
            foreach (IStartupStep step in StartupSteps)
                step.Execute();
        }
    }
}
