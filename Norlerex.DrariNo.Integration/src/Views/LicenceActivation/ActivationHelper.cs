/*
 * Handles the licence for one fixed app feature built from resource values. It loads and validates
 * the stored licence, creates a hardware-only request key, writes a request file, merges an unlock
 * key from a file and activates a licence. Each lookup calls LicencePersistence.FindOrDefault with
 * a freshly built AppFeature, so every call reads the persisted state anew.
 * GetMergedAppLicenceFromFile yields a licence that ActivateNewAppLicence can then validate and
 * store.
 */
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.DrariNo.Integration.Properties;
using System.Globalization;

namespace Norlerex.DrariNo.Integration.Views.LicenceActivation
{
    public class ActivationHelper : IActivationHelper
    {
        /// <summary>
        /// Reads the persisted licence on every access.
        /// </summary>
        public string CurrentStoredRequestKey => LoadLicenceOrDefault().LicenceKeys.RequestKey;

        private readonly ILicenceService LicenceService;

        private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;

        private readonly ILicencePersistence LicencePersistence;

        public ActivationHelper(ILicenceService licenceService, ILicenseOrderSerialisation licenseOrderSerialisation, ILicencePersistence licencePersistence)
        {
            LicenceService = licenceService;
            LicenseOrderSerialisation = licenseOrderSerialisation;
            LicencePersistence = licencePersistence;
        }

        public void SaveRequestFile(string fileName)
        {
            var license = LoadLicenceOrDefault();
            LicenseOrderSerialisation.WriteRequestFile(license, fileName);
        }

        public void ActivateNewAppLicence(AppLicence appLicence)
        {
            // Only a licence that passes the validator is persisted. Otherwise the validator's
            // message is carried by ActivateLicenceException and nothing is stored.
            if (LicenceService.Validator.IsValid(appLicence, out string error))
            {
                LicencePersistence.AddOrUpdate(appLicence);
            }
            else 
            {
                throw new ActivateLicenceException(error);
            }
        }

        /// <summary>
        /// Always load the stored Licence due to the possibility of manually changing values in the license file. Replace only the unlock key value of the stored license.
        /// </summary>
        public AppLicence GetMergedAppLicenceFromFile(string fileName)
        {
            var fileLicense = LicenseOrderSerialisation.ReadUnlockLicense(fileName);

            // Everything except the unlock key comes from the stored licence, so changes to other
            // fields in the file are not taken over.
            var storedLicense = LicencePersistence.FindOrDefault(GetAppFeature());
            storedLicense.LicenceKeys.UnlockKey = fileLicense.LicenceKeys.UnlockKey;
            return storedLicense;
        }

        private static AppFeature GetAppFeature()
        {
            // NumberStyles.None accepts digits only: "42" parses, but " 42" or "-42" throw
            // FormatException. CreateDefaultRequestKey parses with the default style, which allows
            // surrounding whitespace and a sign.
            return new AppFeature(int.Parse(Resources.LicenceFeatureId, NumberStyles.None, CultureInfo.InvariantCulture), Resources.LicenceFeatureName, Resources.OrderNumber);
        }

        public bool IsValidLicence()
        {
            return LicenceService.Validator.IsValid(LoadLicenceOrDefault(), out _);
        }

        /// <summary>
        /// True whenever FindOrDefault returns a non-null licence; the request key itself is not
        /// inspected.
        /// </summary>
        public bool HasRequestKey => LoadLicenceOrDefault() != null;

        public AppLicence LoadLicenceOrDefault()
        {
            return LicencePersistence.FindOrDefault(GetAppFeature());
        }

        /// <summary>
        /// Generates a request key for the customer who does not own a license yet. By default the request key contains only the hardware identifier.
        /// </summary>
        public void CreateDefaultRequestKey()
        {
            // The request key is generated into this new licence before AddOrUpdate, so the
            // persisted record holds it.
            var licence = new AppLicence(new AppFeature(int.Parse(Resources.LicenceFeatureId, CultureInfo.InvariantCulture), Resources.LicenceFeatureName, Resources.OrderNumber));
            LicenceService.GenerateRequestKey(licence, AppLicencePattern.HardwareOnly);
            LicencePersistence.AddOrUpdate(licence);
        }
    }
}   
