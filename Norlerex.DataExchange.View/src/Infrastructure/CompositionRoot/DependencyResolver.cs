/*
 * Builds and owns the Unity-backed dependency container for the application. Each constructor
 * creates a UnityResolver and registers the application's services into it. The second constructor
 * first registers the App instance. Registrations cover settings, conversion, file dialogs, file
 * system access, version and update checks, licensing and translations. Callers obtain services
 * through Resolve, and disposing this object disposes the container.
 */
namespace Norlerex.DataExchange.View.Infrastructure.CompositionRoot
{
    #region

    using System;
    using Core.Base.Crosscutting.Dependency;
    using Core.Base.Crosscutting.Version;
    using Core.Base.DataAccess.FileSystem;
    using Core.Base.Utilitites.DateAndTime.DateTimeProvider;
    using Core.Base.Utilitites.Reflection.ClassLoader;
    using Core.Internationalisation.Language;
    using Core.Internationalisation.Language.TranslationService;
    using FileFormats.Adfs;
    using FileFormats.Core;
    using Infrastructure.Configuration;
    using Infrastructure.FileSystemInteraction;
    using Infrastructure.Model;
    using Infrastructure.Settings;
    using Infrastructure.Versions;
    using License.Core.Services.Licence;
    using License.Core.Services.Licence.EzmAlgorithm;
    using License.Core.Services.Licence.EzmAlgorithm.AlgorithmLicenseInformation;
    using License.Core.Services.Licence.EzmAlgorithm.V1Algorithm;
    using License.Core.Services.Persistence;
    using License.Core.Services.Persistence.Default;
    using Logic;
    using Properties;
    using Update.Client.Check;
    using Views.LicenceActivation;
    using Wpf.Standard.Services.File.Open;
    using Wpf.Standard.Services.File.Save;

    #endregion //Using Directives

    
    public class DependencyResolver : IDisposable
    {
        private readonly IDependencyResolver Container;

        private bool Disposed;

        /// <summary>
        /// Used when no App instance is available. Types that depend on App then cannot be resolved
        /// from this container.
        /// </summary>
        public DependencyResolver()
        {
            this.Container = new UnityResolver();
            this.RegisterDepedencies();
        }

        /// <summary>
        /// The App is registered before the other services, so they can receive it when they are
        /// resolved.
        /// </summary>
        public DependencyResolver(App app)
        {
            this.Container = new UnityResolver();
            this.Container.RegisterInstance(app);
            this.RegisterDepedencies();
        }

        /// <summary>
        /// Types registered with RegisterSingleton are shared across resolutions. For example,
        /// every consumer of GlobalInputParameters sees the same FilesToConvert list and settings.
        /// The interface mappings use plain Register instead.
        /// </summary>
        private void RegisterDepedencies()
        {

            this.Container.RegisterInstance(this.Container); //Takes instance of itself to enable resolving of references
            this.Container.RegisterSingleton<ApplicationSettings>();
            this.Container.RegisterSingleton<AllFileConverters>();
            this.Container.RegisterSingleton<GlobalInputParameters>();
            this.Container.Register<IConvertAllFiles, ConvertAllFiles>();
            this.Container.Register<ITypeLoader, DependencyTypeLoader>();
            this.Container.Register<IActivationHelper, ActivationHelper>();
            this.Container.Register<IOpenFileDialogService, OpenFileDialogService>();
            this.Container.Register<ISaveFileDialogService, SaveFileDialogService>();
            this.Container.Register<IUserConfiguration, UserConfiguration>();
            this.Container.Register<IDateTimeProvider, DefaultDateTimeProvider>();
            this.Container.Register<IFileSystem, FileSystemAdapter>();



            /*Versions/Updates*/
            this.Container.RegisterInstance<IVersionInfo>(DataExchangeVersions.VersionInfo);
            // The update checker is created here from the current version, so it is fixed at
            // registration time rather than built on each resolve.
            this.Container.RegisterInstance<IUpdateChecker>(UpdateCheckerFactory.ForDataExchange(DataExchangeVersions.VersionInfo.Version));

            /*Licensing*/
            DefaultPersistence defaultPersistence = new DefaultPersistence(NorlerexFolders.LocalApplicationData(Resources.ProductName));
            // Licence data is stored under the local application data folder named after
            // Resources.ProductName. The validator, serialiser and service below are also
            // constructed once, here, and shared as instances.
            this.Container.RegisterInstance<ILicencePersistence>(defaultPersistence);
            this.Container.RegisterInstance<ILicenceValidator>(new EzmLicenceValidator());
            this.Container.RegisterInstance<ILicenseOrderSerialisation>(new EzmLicenseOrderSerialisationService());
            this.Container.RegisterInstance<ILicenceService>(new EzmLicenceService(new EzmV1LicenseAlgorithm()));

            /*Section: Language*/
            this.RegisterLanguages();
        }

        /// <summary>
        /// Public, so it can be called again after construction to register a new translation
        /// service instance. Translations come from three deferred sources: this application's
        /// embedded resource and the translation sets of two referenced assemblies.
        /// </summary>
        public void RegisterLanguages()
        {
            // OVERWRITE_WITH_NEW is passed to the service to control how entries from later loads
            // relate to earlier ones.
            LanguageLoadOptions languageLoadOptions = LanguageLoadOptions.OVERWRITE_WITH_NEW;
            // This delegate returns the embedded Resources.Language bytes. Reading them is deferred
            // until the service invokes it.
            Func<byte[]> translationBytesResource = () => Resources.Language;

            // The two assembly lambdas create a new AssemblyDefinitions object each time they are
            // invoked, so their translations are read only when the service asks for them.
            DefaultTranslationService translationService = new DefaultTranslationService(
                languageLoadOptions,
                translationBytesResource,

                //Third party dependency
                () => new FileFormats.Core.AssemblyDefinitions().Translations,
                () => new Core.Internationalisation.AssemblyDefinitions().Translations
            );

            this.Container.RegisterInstance<ITranslationService>(translationService);
        }

        /// <summary>
        /// Forwards directly to the container. What happens for a type that was never registered
        /// depends on UnityResolver.
        /// </summary>
        public T Resolve<T>()
        {
            return this.Container.Resolve<T>();
        }

        /// <summary>
        /// The container, including the instances registered into it, is released only on an
        /// explicit Dispose. The flag is set regardless, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.Disposed)
            {
                if (disposing)
                {
                    this.Container.Dispose();
                }
            }

            this.Disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
