/*
 * Builds a Unity-backed container and fills it with the integration's services, licence components
 * and translation service, all registered inside the constructor, so callers can resolve any of
 * them once construction returns. Callers get objects through Resolve, and Dispose releases the
 * container once.
 */
using System;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.DrariNo.Integration.Infrastructure.Configuration;
using Norlerex.DrariNo.Integration.Infrastructure.Mailing;
using Norlerex.DrariNo.Integration.Infrastructure.Registry;
using Norlerex.DrariNo.Integration.Infrastructure.Services;
using Norlerex.DrariNo.Integration.Infrastructure.Versions;
using Norlerex.DrariNo.Integration.Payload;
using Norlerex.DrariNo.Integration.Payload.Algorithm;
using Norlerex.DrariNo.Integration.Properties;
using Resources = Norlerex.DrariNo.Integration.Properties.Resources;
using Norlerex.DrariNo.Integration.Views.LicenceActivation;
using Norlerex.Update.Client.Check;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;

namespace Norlerex.DrariNo.Integration.Infrastructure.CompositionRoot
{
    public class DependencyResolver : IDisposable
    {
        /// <summary>
        /// Owned by this class and disposed with it; it is also registered into itself, so resolved
        /// types that depend on IDependencyResolver receive this same container.
        /// </summary>
        private readonly IDependencyResolver Container;
        /// <summary>
        /// Set after the first Dispose call so that later calls do not dispose the container again.
        /// </summary>
        private bool Disposed;

        public DependencyResolver()
        {
            Container = new UnityResolver();
            RegisterDepedencies();
        }

        /// <summary>
        /// The app instance is registered before everything else, so any service built during or
        /// after registration can have the App injected.
        /// </summary>
        public DependencyResolver(App app)
        {
            Container = new UnityResolver();
            Container.RegisterInstance(app);

            RegisterDepedencies();
        }

        private void RegisterDepedencies()
        {
            // The generic type is inferred from the field's declared type, so the registration is
            // under IDependencyResolver and not under the concrete UnityResolver.
            Container.RegisterInstance(Container); //Has to be first call to registry<IDependencyResolver>
            Container.RegisterInstance<ISubscriptionService>(new EventSubscriptions("Norlerex.DrariNo.Integration", Container));

            Container.Register<ITypeLoader, DependencyTypeLoader>();
            Container.Register<IDateTimeProvider, DefaultDateTimeProvider>();

            Container.Register<IEMail, EMail>();
            Container.Register<IEventPublisher, EventPublisher>();
            Container.Register<IMailService, MailService>();
            Container.Register<IRegistryService, RegistryService>();


            Container.Register<IActivationHelper, ActivationHelper>();

            Container.Register<IOpenFileDialogService, OpenFileDialogService>();
            Container.Register<ISaveFileDialogService, SaveFileDialogService>();

            Container.Register<IUserConfiguration, UserConfiguration>();
            // Created once here from the resource version string and shared as a single instance
            // rather than built per resolve.
            Container.RegisterInstance<IUpdateChecker>(UpdateCheckerFactory.ForDrariNoLink(Resources.Version));
            
            Container.Register<IDateTimeProvider, DefaultDateTimeProvider>();

            Container.Register<IFolderBrowserService, DefaultFolderBrowserService>();
            Container.Register<IExtractAlgorithm, ZipAlgorithm>();

            Container.RegisterInstance(DrariNoIntegrationVersions.VersionInfo);

            // Licence data is kept under the local application-data folder for this product name,
            // and the one persistence object is shared by every resolver of ILicencePersistence.
            var persistence = new DefaultPersistence(NorlerexFolders.LocalApplicationData(Resources.ProductName));
            Container.RegisterInstance<ILicencePersistence>(persistence);

            // The validator and the licence service each get their own EzmV1LicenseAlgorithm
            // instance.
            Container.RegisterInstance<ILicenceValidator>(new EzmLicenceValidator(new EzmV1LicenseAlgorithm()));
            Container.RegisterInstance<ILicenseOrderSerialisation>(new EzmLicenseOrderSerialisationService());
            Container.RegisterInstance<ILicenceService>(new EzmLicenceService(new EzmV1LicenseAlgorithm()));

            RegisterLanguages();
        }


        public void RegisterLanguages()
        {
            // Sheets are loaded from the file system only; the product's language resource is
            // added before the assembly's own translations.
            var translationSheets = new ExcelTranslationSheets(LanguageLoadOptions.OnlyFileSystem);
            translationSheets.Add(Resources.Language);
            translationSheets.Add(new AssemblyDefinitions().Translations);

            var translationService = new DefaultTranslationService(new LanguageCache(translationSheets));
            Container.RegisterInstance<ITranslationService>(translationService);
        }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// The container is disposed only when disposing is true and it has not been disposed yet;
        /// the flag is set in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed && disposing) Container.Dispose();
            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
