/*
 * Runs the startup steps in a fixed order: translation wiring first, then the data hub connection,
 * then the login page request.
 */
namespace Norlerex.Pks.Website.Infrastructure.Startup;

using System.Collections.Generic;
using Norlerex.Pks.Website.Infrastructure.Startup.Steps;

public sealed class StartupStepsExection
{
    private readonly List<IStartupStep> StartupSteps = new();

    public StartupStepsExection(SetTranslationServiceDependencies translationService, StartupDataHubConfiguration dataHubConfiguration, WarmupServicesStartupTask warmupServices)
    {
        StartupSteps.Add(translationService);
        StartupSteps.Add(dataHubConfiguration);
        StartupSteps.Add(warmupServices);
    }

    /// <summary>
    /// Each step runs synchronously in turn; the later two only start background tasks.
    /// </summary>
    public void Execute()
    {
        foreach(var step in StartupSteps)
            step.Execute();
    }
}
