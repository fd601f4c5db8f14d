using System.Globalization;
using Norlerex.DataExchange.View.Properties;
using Norlerex.License.Core.Services.Activation;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Model;

namespace Norlerex.DataExchange.View.Views.LicenceActivation
{
    /// <summary>
    /// The licence handling of the library for this application's feature.
    /// </summary>
    public class ActivationHelper : DefaultActivationHelper, IActivationHelper
    {
        public ActivationHelper(ILicenceService licenceService, ILicenseOrderSerialisation licenseOrderSerialisation, ILicencePersistence licencePersistence)
            : base(licenceService, licenseOrderSerialisation, licencePersistence,
                new AppFeature(int.Parse(Resources.LicenceFeatureId, NumberStyles.None, CultureInfo.InvariantCulture), Resources.LicenceFeatureName, Resources.OrderNumber))
        {
        }
    }
}
