using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.License.Core.Services.Activation;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Wpf.Controls.License.Activation;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure
{
    /// <summary>
    /// Registers the licence check of the program: the stored licence in the program's folder, the
    /// EZM validation and the activation window with its demo choice.
    /// </summary>
    public class LicenseValidationServices
    {
        private readonly IDependencyResolver Container;

        public LicenseValidationServices(IDependencyResolver container)
        {
            Container = container;
        }

        public void Register()
        {
            var persistence = new DefaultPersistence(NorlerexFolders.LocalApplicationData(Properties.Resources.ProductName));
            var licenceService = new EzmLicenceService(new EzmV1LicenseAlgorithm());
            var serialisation = new EzmLicenseOrderSerialisationService();
            var feature = new AppFeature(Properties.Resources.LicenceFeatureId, Properties.Resources.LicenceFeatureName, Properties.Resources.OrderNumber);

            Container.RegisterInstance<ILicencePersistence>(persistence);
            Container.RegisterInstance<ILicenceService>(licenceService);
            Container.RegisterInstance<ILicenseOrderSerialisation>(serialisation);
            Container.RegisterInstance<IActivationHelper>(new DefaultActivationHelper(licenceService, serialisation, persistence, feature));
            Container.RegisterSingleton<DemoLicence>();
            Container.RegisterSingleton<LicenceActivationViewModel>();
            Container.RegisterSingleton<LicenceActivationWindow>();
        }
    }
}
