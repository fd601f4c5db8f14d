/*
 * Registration step 200 that creates the translation service and registers the infrastructure
 * services: event publishing and subscriptions, configuration, time, audit querying, object
 * mapping, WebSocket event hubs, licensing, helper functions and backup. Register first builds the
 * translation service into a static property and registers that same instance at the end. Code
 * that reads the static and code that resolves ITranslationService therefore share one object.
 * Most services are singletons. Audit history querying is scoped and the encryption provider is
 * transient.
 */
using AutoMapper;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

using Norlerex.Mvc.Core.Startup.AutoMapper;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Query;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;
using Norlerex.Smart.WebApi.Domain.Service.Backup.Download.Infrastructure;
using Norlerex.Smart.WebApi.Domain.Service.Backup.Upload.Infrastructure;
using Norlerex.Smart.WebApi.EventHub.DomainEvents;
using Norlerex.Smart.WebApi.EventHub.WebSockets;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.Static;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;
using Norlerex.Smart.WebApi.Resources;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Smart.Infrastructure.OperatingSystem.Shell;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.Infrastructure;

public class Infrastructures : IServiceRegistration
{
    /// <summary>
    /// Static so code outside dependency injection can reach it. It is null until Register runs,
    /// and each Register call replaces it.
    /// </summary>
    public static ITranslationService TranslationService { get; set; }

    /// <summary>
    /// Compared with the other steps' numbers, such as 390 for Persistence, 500 for Repositories
    /// and 998 or 999 for the OPC UA steps.
    /// </summary>
    public int StepNumber => 200;

    public void Register(IServiceCollection services)
    {
        // The language resources are passed as delegates, so they are read only when the service
        // calls them.
        TranslationService = new DefaultTranslationService(LanguageLoadOptions.MicrosoftACGUpdateTranslationLibrary,
            () => WebApiResources.LanguageFile,
            () => WebApiResources.LanguageFileActiviation);

        services.AddSingleton<IEventPublisher, EventPublisher>();
        services.AddSingleton<IAsyncEventPublisher, AsyncEventPublisher>();
        services.AddSingleton<IAsyncSubscriptionService, AsyncEventSubscriptions>();
        services.AddSingleton<IConfigurationService, ConfigurationService>();
        services.AddSingleton<IDateTimeProvider, DefaultDateTimeProvider>();

        // Scoped, so each DI scope, such as one HTTP request, gets its own instance.
        services.AddScoped<IQueryAuditsHistory, QueryAuditsHistory>();

        RegisterMappingConfig(services);
        RegisterEventHubs(services);
        RegisterLicenseServices(services);
        RegisterHelperFunctions(services);
        RegisterBackupAndUpdate(services);

        services.AddSingleton<IAppSettingsConfiguration, AppSettingsConfiguration>();
        // A factory, so the subscriptions get a resolver over the built provider. That provider is
        // the root when the singleton is first resolved.
        services.AddSingleton<ISubscriptionService>(sp =>
            new EventSubscriptions("Norlerex.Smart.WebApi", new ServiceProviderResolver(sp)));
        // Registers the object created above as it is. The container neither builds it nor
        // disposes it.
        services.AddSingleton(TranslationService);
    }



    private static void RegisterBackupAndUpdate(IServiceCollection services)
    {
        services.AddSingleton<BackupFileCreator>();
        services.AddSingleton<DatabaseBackupHandler>();
    }

    private static void RegisterEventHubs(IServiceCollection services)
    {
        services.AddSingleton<IWebSocketHub, WebSocketHub>();
        services.AddSingleton<GeneralSettingsChangedEventHub>();
        services.AddSingleton<SecuritySettingsChangedEventHub>();
        services.AddSingleton<SystemMessageChangedEventHub>();
        services.AddSingleton<OpcUaStateChangedEventHub>();
        services.AddSingleton<OpcUaErrorChangedEventHub>();
    }

    private static void RegisterHelperFunctions(IServiceCollection services)
    {
        services.AddSingleton<RuntimeInformationTestable>();
        services.AddSingleton<ShellHelper>();
        services.AddSingleton<HttpRequestFunctions>();
    }

    private static void RegisterLicenseServices(IServiceCollection services)
    {
        services.AddSingleton<ShutoffKeyFileComposer>();
        services.AddSingleton<ActivationKeyFileComposer>();
        services.AddSingleton<ActivationRequestAppLicenseReader>();
        services.AddSingleton<ILicenseOrderSerialisation, EzmLicenseOrderSerialisationService>();
        services.AddSingleton<IEzmV1LicenseAlgorithm, EzmV1LicenseAlgorithm>();
        services.AddSingleton<ILicenceService, EzmLicenceService>();
        // Transient, so every resolution gets a new encryption provider, unlike the singleton
        // license services around it.
        services.AddTransient<IEncryptionProvider, DefaultEncryptionProvider>();
    }

    private static void RegisterMappingConfig(IServiceCollection services)
    {
        // The configuration is built once with the DefaultMapper profile, and the single IMapper
        // it creates is registered for the whole application.
        var config = new MapperConfiguration(mc => { mc.AddProfile(new DefaultMapper()); });

        services.AddSingleton(config.CreateMapper());
    }
}
