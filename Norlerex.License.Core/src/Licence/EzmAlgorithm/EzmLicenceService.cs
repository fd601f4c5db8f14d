/*
 * Licence service that builds its own validator and order serialisation. It fills an AppLicence's
 * request and shutoff keys from the feature's identifier through new RequestKeyGenerator and
 * ShutoffKeyGenerator instances, and it unlocks a licence by storing the unlock key and validating
 * it.
 */
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Model.Exceptions;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    public sealed class EzmLicenceService : ILicenceService
    {
        public EzmLicenceService(IEzmV1LicenseAlgorithm ezmV1LicenseAlgorithm)
        {
            Validator = new EzmLicenceValidator(ezmV1LicenseAlgorithm);
            OrderSerialisation = new EzmLicenseOrderSerialisationService();
        }

        public ILicenceValidator Validator { get; }
        
        public ILicenseOrderSerialisation OrderSerialisation { get; }

        public void GenerateRequestKey(AppLicence appLicence, AppLicencePattern licencePattern)
        {
            var requestKeyGenerator = new RequestKeyGenerator();
            appLicence.LicenceKeys.RequestKey = requestKeyGenerator
                .GenerateRequestKey(appLicence.Feature.UniqueIdentifierForYourFeature, licencePattern);
        }

        public void GenerateShutoffKey(AppLicence appLicence, AppLicencePattern licencePattern)
        {
            var shutoffKeyGenerator = new ShutoffKeyGenerator();
            appLicence.LicenceKeys.ShutoffKey = shutoffKeyGenerator
                .GenerateShutoffKey(appLicence.Feature.UniqueIdentifierForYourFeature, licencePattern);
        }

        /// <summary>
        /// The key is stored before validation, so after a LicenceInvalidException the licence
        /// still holds the rejected key; the exception carries the validator's information text.
        /// </summary>
        public void Unlock(AppLicence appLicence, string unlockKey)
        {
            appLicence.LicenceKeys.UnlockKey = unlockKey;

            if (!Validator.IsValid(appLicence, out var informationText))
            {
                throw new LicenceInvalidException(informationText);
            }
        }
    }
}
