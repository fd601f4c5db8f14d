/*
 * Builds the application's dependency-injection registrations for translation, events, messaging,
 * licensing, backup and update, helpers and configuration; the partial class parts hold groups
 * that Register calls in turn. Register also creates the translation service itself, exposes it
 * through a static property, and then hands the same instance to the container. Most services are
 * singletons shared by all requests. The audit query and network settings are scoped per request,
 * and the concrete message types and NewConnectionEstablished are transient.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Mqtt.Topics.ClientStatusInformation;
using Norlerex.Domain.Mqtt.Topics.DeviceInformations;
using Norlerex.Domain.Mqtt.Topics.ProcessMessages;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm.V1Algorithm;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.Infrastructure.FileSystem;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Query;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;
using Norlerex.Pks.WebApi.Domain.Internal.Update.Api;
using Norlerex.Pks.WebApi.Domain.Service.Backup.Download.Infrastructure;
using Norlerex.Pks.WebApi.Domain.Service.Backup.Upload.Infrastructure;
using Norlerex.Pks.WebApi.EventHub.DomainEvents;
using Norlerex.Pks.WebApi.EventHub.HardwareEvents;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols;
using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Mqtt;
using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Webhook;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.WebSockets;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Http;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages.AllPossibleSystemMessages;
using Norlerex.Pks.WebApi.Infrastructure.Configuration.AppSettings;
using Norlerex.Pks.WebApi.Infrastructure.Configuration.Static;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations.Infrastructure;

public partial class Infrastructures : IServiceRegistration
{
    /// <summary>
    /// Null until Register runs. Afterwards, static callers and injected consumers see the same
    /// instance, because Register also adds this very object to the container.
    /// </summary>
    public static ITranslationService TranslationService { get; set; }

    /// <summary>
    /// Order value of this registration; StartSteps uses 100 and Repositories uses 500.
    /// </summary>
    public int StepNumber => 200;

    /// <summary>
    /// The language resources are passed as lambdas, so they are read only when the translation
    /// service invokes them, not during registration.
    /// </summary>
    public void Register(IServiceCollection services)
    {
        // ----------------------------------Translation / Language--------------------------------------------
        TranslationService = new Norlerex.Core.Internationalisation.Language.TranslationService.DefaultTranslationService(
            Norlerex.Core.Internationalisation.Language.TranslationService.LanguageLoadOptions.LoadFromPlainCode,
            () => WebApiResources.LanguageFile,
            new Func<byte[]>[] { () => WebApiResources.LanguageFileActiviation });

        // ----------------------------------Event Bus--------------------------------------------
        services.AddSingleton<IEventPublisher, EventPublisher>();

        // ------------------------------Business--------------------------------------------
        services.AddSingleton<IConfigurationService, ConfigurationService>();
        // A single clock abstraction is shared app-wide, while the audit history query below is
        // scoped, so each request scope gets its own instance.
        services.AddSingleton<IDateTimeProvider, DefaultDateTimeProvider>();
        services.AddScoped<IQueryAuditsHistory, QueryAuditsHistory>();

        // --------------------------------Mvc - Http - Mqtt---------------------------------------------------
        // http helper singletons hare well described here https://docs.microsoft.com/de-de/dotnet/architecture/microservices/implement-resilient-applications/use-httpclientfactory-to-implement-resilient-http-requests
        services.AddSingleton<HttpClient>();
        // One HttpClient instance is registered, shared by every consumer that asks for
        // HttpClient.
        services.AddSingleton<IHttpClient, DefaultHttpClient>();
        services.AddSingleton<IDefaultHttpClientFactory, DefaultHttpClientFactory>();
        services.AddSingleton<IMqttClient, DefaultMqttClient>();
        services.AddSingleton<IClientStatusInformationService, ClientStatusInformationService>();
        services.AddSingleton<IDeviceInformationsService, DeviceInformationsService>();
        services.AddSingleton<IProcessMessagesService, ProcessMessageService>();
        services.AddSingleton<MapRestApiToMqtt>();

        // Adds each type from ImplementationsOfIConcreteMessage as a transient IConcreteMessage,
        // so resolving all IConcreteMessage services yields a fresh object of every listed type.
        RegisterAllImplementationsOfIConcreteMessage(services);

        // NewConnectionEstablished is transient and gets a new instance on each resolution, while
        // the communication control and connection handler that follow are shared singletons.
        services.AddTransient<NewConnectionEstablished>();
        services.AddSingleton<CommunicationMainControl>();
        services.AddSingleton<MqttConnectionHandler>();

        // These groups live in the other partial class parts. Each one only adds descriptors, so
        // call order matters only where the same service type is registered more than once.
        RegisterEventHubs(services);
        RegisterLicenseServices(services);
        RegisterHelperFunctions(services);
        RegisterBackupAndUpdate(services);
        RegisterExternalSystem(services);

        // Network
        services.AddScoped<CurrentNetworkSettings>();

        // -------------------------------Configuration----------------------------------------------
        services.AddSingleton<IAppSettingsConfiguration, AppSettingsConfiguration>();

        // register subscriptions that are observing events
        services.AddSingleton<ISubscriptionService>(sp =>
            new EventSubscriptions(
                "Norlerex.Pks.WebApi",
                new ServiceProviderResolver(sp)
            )
        );

        // register translation service
        services.AddSingleton(TranslationService);
    }

    /// <summary>
    /// Each list entry becomes a separate descriptor under the same service type, so a type listed
    /// twice would be produced twice when the services are enumerated.
    /// </summary>
    private void RegisterAllImplementationsOfIConcreteMessage(IServiceCollection services)
    {
        var hosterType = typeof(IConcreteMessage);

        foreach (var msgType in ImplementationsOfIConcreteMessage)
            services.Add(new ServiceDescriptor(hosterType, msgType, ServiceLifetime.Transient));
    }
}

public partial class Infrastructures
{
    /// <summary>
    /// Registers backup file creation, database backup handling, and update starting and extraction
    /// as singletons that live for the application's lifetime.
    /// </summary>
    private static void RegisterBackupAndUpdate(IServiceCollection services)
    {
        services.AddSingleton<BackupFileCreator>();

        // when new backup will be rolled out
        services.AddSingleton<DatabaseBackupHandler>();

        // when new update will be rolled out
        services.AddSingleton<SoftwareUpdateStarter>();

        services.AddSingleton<SoftwareUpdateExtractor>();
    }
}


public partial class Infrastructures
{
    /// <summary>
    /// Registers the WebSocket hub, the domain, hardware and process event hubs, and the Industry
    /// 4.0 senders, all as singletons.
    /// </summary>
    private static void RegisterEventHubs(IServiceCollection services)
    {
        // -------------------------------------------WebSockets------------------------------------------------
        services.AddSingleton<IWebSocketHub, WebSocketHub>();

        // ------------------------------------DomainEvents--------------------------------------------------
        services.AddSingleton<GeneralSettingsChangedEventHub>();
        services.AddSingleton<SecuritySettingsChangedEventHub>();
        services.AddSingleton<SystemMessageChangedEventHub>();

        // ------------------------------------HardwareEvents--------------------------------------------------
        services.AddSingleton<PositionChangedEventHub>();

        // ------------------------------------ProcessEvents--------------------------------------------------
        services.AddSingleton<SequenceChangedEventHub>();
        

        // -------------------------------------Singleton -Protocol--------------------------------------------
        // -- the interface name identifies the sender technology.
        // -- Add a new implementation of IIndustry40ProtocolSender here when a new protocol 
        // such as Webhook have to be added. Usually there will be a new Sender class with a 
        // separate transport sender object added for the new protocol as well.
        // See MqttSender or WebhookSender implementations of IIndustry40ProtocolSender.       
        services.AddSingleton<IIndustry40ProtocolSender, MqttSender>();
        // Two implementations share IIndustry40ProtocolSender. Injecting an IEnumerable of it
        // yields MqttSender then WebhookSender, while injecting a single one yields WebhookSender,
        // the last one registered.
        services.AddSingleton<IIndustry40ProtocolSender, WebhookSender>();
        // IndustrySender --> Communication with other machines
        services.AddSingleton<IIndustry40Sender, Industry40ConcreteSender>();
       
        // The system state hub is added through AddProcessEventHubs, under its interface, unlike
        // the concrete hub classes registered above.
        AddProcessEventHubs(services);
    }

    private static void AddProcessEventHubs(IServiceCollection services)
    {
        services.AddSingleton<ISystemStateEventHub, SystemStateEventHub>();
    }
}

public partial class Infrastructures
{
    private static void RegisterExternalSystem(IServiceCollection services)
    {
        // File access goes through the injectable IFile interface, backed by one shared
        // FileAbstraction.
        services.AddSingleton<IFile, FileAbstraction>();
    }
}


public partial class Infrastructures
{
    private static void RegisterHelperFunctions(IServiceCollection services)
    {
        // These helpers are registered under their own classes, so consumers such as the WAN
        // access middleware receive them by class rather than by interface.
        services.AddSingleton<RuntimeInformationTestable>();
        services.AddSingleton<ShellHelper>();
        services.AddSingleton<HttpRequestFunctions>();
    }
}

public partial class Infrastructures
{
    /// <summary>
    /// Expression-bodied, so every access builds a new list of the two message types; adding a type
    /// here registers it as an IConcreteMessage.
    /// </summary>
    public List<Type> ImplementationsOfIConcreteMessage =>
        new(2)
        {
            typeof(AllPossibleSystemMessagesMessage),
            typeof(DeviceSystemDataMessage)
        };
}

public partial class Infrastructures
{
    /// <summary>
    /// The key file composers, the activation request reader, and the Ezm algorithm, serialisation
    /// and licence services are all singletons.
    /// </summary>
    private static void RegisterLicenseServices(IServiceCollection services)
    {
        // -------------------------------Configuration----------------------------------------------
        services.AddSingleton<ShutoffKeyFileComposer>();
        services.AddSingleton<ActivationKeyFileComposer>();
        services.AddSingleton<ActivationRequestAppLicenseReader>();

        // ------------------------------Other Services--------------------------------------------
        services.AddSingleton<ILicenseOrderSerialisation, EzmLicenseOrderSerialisationService>();
        services.AddSingleton<IEzmV1LicenseAlgorithm, EzmV1LicenseAlgorithm>();
        services.AddSingleton<ILicenceService, EzmLicenceService>();      
    }
}
