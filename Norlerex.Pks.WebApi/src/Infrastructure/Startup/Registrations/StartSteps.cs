/*
 * Registers the startup steps as transient IAsyncStartupStep services from an explicit type list,
 * and registers two migration steps by their own classes as well. Because the
 * Microsoft.Extensions.DependencyInjection container keeps registration order, enumerating
 * IAsyncStartupStep yields the steps in list order, beginning with DatabaseRecovery.
 */
using System;
using System.Collections.Generic;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps.Activation;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps.Migrate;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations;

public sealed class StartSteps : IServiceRegistration
{
    /// <summary>
    ///     Registers our Startup steps that will run when the <see cref="T:Microsoft.Extensions.Hosting.IHostedService" />
    ///     starts.
    /// </summary>
    public void Register(IServiceCollection services)
    {
        // Inject all startup steps as transient services.
        var hosterType = typeof(IAsyncStartupStep);
        // The property builds a new list on each access. Each entry becomes its own transient
        // descriptor, so a step is recreated on every resolution.
        foreach (var type in StartupStepsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu)
            services.Add(new ServiceDescriptor(hosterType, type, ServiceLifetime.Transient));

        // migration that handle running of code after updates
        services.AddTransient<Migration>();
        // Migration and this step also appear in the step list, so each can be resolved both as an
        // IAsyncStartupStep and directly by its class.
        services.AddTransient<MigrateExistingDatabaseToOptimizedImages>();
    }

    /// <summary>
    /// Order value 100, the lowest of the three registration classes here.
    /// </summary>
    public int StepNumber => 100;

    public List<Type> StartupStepsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu =>
        new List<Type>(15)
        {
            typeof(DatabaseRecovery),
            typeof(AuditProfileRegistration),
            typeof(Migration),
            typeof(MigrateExistingDatabaseToOptimizedImages),
            typeof(SetDefaultLanguage),
            typeof(ActivatableModuleKeyGeneration),
            typeof(InitEventBus),
            typeof(StartProcess),
            typeof(EnableDisableDiagnosticInterface),
            typeof(LoadAstSettings),
            typeof(LoadSecuritySettings),
            typeof(HardwareIoActivation),
            typeof(SetIpAddressFromUsbStick),
            typeof(StartMqttClientCommunication),
            typeof(SetTcpRetriesFileToSpecificValue),
            typeof(EnsureSwapFile)
        };
}
