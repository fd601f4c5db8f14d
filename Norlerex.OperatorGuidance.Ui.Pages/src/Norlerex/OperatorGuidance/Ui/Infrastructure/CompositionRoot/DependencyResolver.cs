/*
 * Builds the application's dependency container and fills it with the operator guidance windows,
 * view models, hardware and settings services, HTTP clients, data sets and AST12 gateways.
 * Translation loading starts on a background task at the beginning of registration and runs
 * alongside the other registrations. Registration then blocks until that task has added the
 * translation service. The constructor that takes an App also registers that App and then the
 * license validation services. Callers get services through Resolve or Container, and Dispose
 * releases the container.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.HardwareDetection.Default;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;
using Norlerex.Ast.Communication.Settings;
using Norlerex.Ast.Communication.Settings.Algorithms;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.License.Wpf.Resources;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations;
using Norlerex.OperatorGuidance.Services.Logic.NetworkSynchronization;
using Norlerex.OperatorGuidance.Services.Logic.Plugin;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Settings;
using Norlerex.OperatorGuidance.Ui.Pages.ConfirmFullScreen;
using Norlerex.OperatorGuidance.Ui.Pages.MainWindow;
using Norlerex.OperatorGuidance.Ui.Pages.Process;
using Norlerex.OperatorGuidance.Ui.Pages.SyncProgress;
using Norlerex.OperatorGuidance.Ui.Properties;
using Norlerex.OperatorGuidance.Ui.Resources;
using Norlerex.Update.Client.Check;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Licence.Core;
using Norlerex.License.Core.Excel;
using Microsoft.Extensions.Configuration;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure.CompositionRoot
{
    public class DependencyResolver : IDisposable
    {
        /// <summary>
        /// Set at the end of Dispose(bool), so later calls skip disposing the container again.
        /// </summary>
        private bool Disposed;

        public DependencyResolver()
        {
            // Without an App, neither the App instance nor the license validation services are
            // registered.
            Container = new UnityResolver();
            RegisterDepedencies();
        }
        public DependencyResolver(App app)
        {
            Container = new UnityResolver();
            // Registered before the other registrations, so it is already in the container when
            // any later registration or resolve runs.
            Container.RegisterInstance(app);
            RegisterDepedencies();
            // Runs only after RegisterDepedencies has returned, so the license services are
            // registered into a container that already holds every other service and the
            // translation service.
            var licenseValidationServices = new LicenseValidationServices(Container);
            licenseValidationServices.Register();
        }
        public IDependencyResolver Container { get; }

        private void RegisterDepedencies()
        {
            // Started first so language loading overlaps with the registrations below; the task
            // adds its own registration to this same container.
            var registerLanguagesTask = RegisterLanguagesAsync();

            Container.RegisterSingleton<DefaultMainWindow>();
            Container.RegisterSingleton<ConfirmFullScreenWindow>();
            Container.RegisterSingleton<DefaultMainWindowViewModel>();
            Container.RegisterSingleton<SyncProgressWindowViewModel>();
            Container.RegisterSingleton<IDownloadService, DefaultDownloadService>();
            Container.RegisterSingleton<IHardwareDetectionService, AstHardwareDetectionService>();
            Container.RegisterSingleton<IAlgorithmForSendingSettings, AlgorithmForSendingSettings>();
            Container.RegisterSingleton<IAstSettingsService, AstSettingsService>();
            Container.RegisterSingleton<IAstOperationService, AstOperationService>();
            Container.Register<IEventPublisher, EventPublisher>();
            Container.Register<ITypeLoader, DependencyTypeLoader>();
            Container.Register<IOpenFileDialogService, OpenFileDialogService>();
            Container.Register<ISaveFileDialogService, SaveFileDialogService>();
            Container.Register<IOpenMultipleFileDialogService, OpenMultipleFileDialogService>();
            Container.RegisterSingleton<LogicConsumer>();
            Container.RegisterSingleton<EnvironmentConfiguration>();
            // The container registers itself, so services can take IDependencyResolver and resolve
            // further types later.
            Container.RegisterInstance<IDependencyResolver>(Container);
            // The subscription service gets the product prefix and the container it resolves
            // subscribers from.
            Container.RegisterInstance<ISubscriptionService>(new EventSubscriptions("Norlerex.OperatorGuidance",Container));
            Container.RegisterSingleton<ProcessPageViewModel>();
            Container.RegisterSingleton<IUserConfiguration, UserConfiguration>();
            Container.Register<IDateTimeProvider, DefaultDateTimeProvider>();
            Container.RegisterSingleton<LogicConsumer>();
            Container.RegisterSingleton<IPluginCaller, PluginCaller>();
            Container.RegisterSingleton<IErrorLogging, DefaultMainWindow>();

            Container.RegisterInstance<IVersionInfo>(OperatorGuidanceVersions.VersionInfo);
            // The update checker is built from the same version info registered above, so both
            // report one version.
            Container.RegisterInstance<IUpdateChecker>(UpdateCheckerFactory
                .ForOperatorGuidance(OperatorGuidanceVersions.VersionInfo.Version));

            Container.RegisterSingleton<ConfigurationService>();

            Container.RegisterSingleton<IScrewdrivingReleatedSettingsService,
                ScrewdrivingRelatedSettingsService>();
            Container.Register<IToolEnableService, ToolEnableService>();
            // One HttpClient instance is created here and handed out on every resolution.
            Container.RegisterInstance(new HttpClient());
            Container.RegisterSingleton<IHttpClientService, HttpClientService>();
            Container.RegisterSingleton<IHttpClient, DefaultHttpClient>();

            // Created directly and registered as an instance, so DataSetsLoader and every other
            // consumer share this one object.
            var dataSets = new DataSets();
            Container.RegisterInstance(dataSets);
            Container.RegisterSingleton<DataSetsLoader>();
            Ast12();
            // Resolved here, after all registrations above, and passed explicitly into
            // SyncEverything.
            var eventPublisher = Container.Resolve<IEventPublisher>();
            Container
                .RegisterInstance(new SyncEverything(Container, eventPublisher, Properties.Resources.ProductName));

            // Blocks until the background task has registered ITranslationService, so it exists
            // once construction returns; an exception thrown in the task surfaces here wrapped in
            // an AggregateException.
            registerLanguagesTask.Wait();
        }

        /// <summary>
        /// Registers the authentication provider, API gateways, module provider, configuration and
        /// configuration service used for AST12 devices.
        /// </summary>
        private void Ast12()
        {
            Container.RegisterSingleton<IAuthentificationProvider,
                Ast12NullableAuthentificationProvider>();
            Container.Register<IReadableApiGateway, ReadableApiGateway>();
            Container.Register<IReadWriteApiGateway, ReadWriteApiGateway>();
            Container.Register<IAvailableModulesProvider, AvailableModulesProvider>();
            Container.RegisterInstance<IConfiguration>(new Config());
            // Fully qualified to select the DeviceLink.AST12 ConfigurationService rather than the
            // ConfigurationService type reached through the using directives.
            Container.RegisterSingleton<IConfigurationService,
                Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AST12.ConfigurationService>();
        }

        /// <summary>
        /// Runs on a thread-pool thread; the returned task finishes when the translation service is
        /// registered.
        /// </summary>
        public Task RegisterLanguagesAsync()
        {
            return Task.Run(() =>
            {
                var languageLoadOptions = LanguageLoadOptions.FromAllAssemblies;
                // The language file bytes are supplied as a delegate, so the resource is read when
                // the translation service asks for it.
                Func<byte[]> translationBytesResource =
                    () => AppResources.LanguageFile;
                var translationService = new DefaultTranslationService(
                    languageLoadOptions,
                    translationBytesResource,
                    () => new AssemblyDefinitions().Translations,
                    () => LicenseWpfResources.LicenseWpfLanguage);
                // English is set before registration, so any consumer resolving the service
                // already sees a language selected.
                translationService.ChangeLanguage("en");
                Container
                    .RegisterInstance<ITranslationService>(translationService);
            });
        }

        /// <summary>
        /// Thin pass-through to Container.Resolve, for callers that hold the resolver rather than
        /// its container.
        /// </summary>
        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// With disposing false the container is left alone, but the flag is still set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    Container.Dispose();
                }
            }

            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps a finalizer, if a derived type adds one, from running after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
