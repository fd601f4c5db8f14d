/*
 * Follows the same activation flow as the default helper for one feature, with a fallback when
 * judging validity. If the stored licence fails the validator, IsValidLicence returns the injected
 * certificate check's result instead. Request files are written from the stored licence, and
 * unlock keys are merged into it. New licences are stored only after they pass validation;
 * otherwise the validator's message is thrown as an ActivateLicenceException.
 */
using Norlerex.License.Core.Infrastructure;
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;
using System.Collections.Generic;

namespace Norlerex.License.Core.Services.Activation
{
	public class NorlerexNetworkInternalActivationHelper : IActivationHelper
	{
		private readonly AppFeature AppFeature;

		private readonly ILicenceService LicenceService;

		private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;

		private readonly ILicencePersistence LicencePersistence;

		private readonly ICertificateCheck CertificateCheck;

		public string CurrentStoredRequestKey => LoadLicenceOrDefault().LicenceKeys.RequestKey;

		public NorlerexNetworkInternalActivationHelper(ILicenceService licenceService, ILicenseOrderSerialisation licenseOrderSerialisation, ILicencePersistence licencePersistence, AppFeature appFeature, ICertificateCheck certificateCheck)
		{
			CertificateCheck = certificateCheck;
			AppFeature = appFeature;
			LicenceService = licenceService;
			LicenseOrderSerialisation = licenseOrderSerialisation;
			LicencePersistence = licencePersistence;
		}

		public void SaveRequestFile(string fileName)
		{
			LicenseOrderSerialisation.WriteRequestFile(LoadLicenceOrDefault(), fileName);
		}

		public void ActivateNewAppLicence(AppLicence appLicence)
		{
			if (LicenceService.Validator.IsValid(appLicence, out string exception))
			{
				LicencePersistence.AddOrUpdate(appLicence);
				return;
			}
			throw new ActivateLicenceException(exception);
		}

		public AppLicence GetMergedAppLicenceFromFile(string fileName)
		{
			AppLicence appLicence = LicenseOrderSerialisation.ReadUnlockLicense(fileName);
			AppLicence appLicence2 = LicencePersistence.FindOrDefault(AppFeature);
			// Only the unlock key is copied onto the stored licence. This method does not save the
			// result; ActivateNewAppLicence stores it once it validates.
			appLicence2.LicenceKeys.UnlockKey = appLicence.LicenceKeys.UnlockKey;
			return appLicence2;
		}

		public bool IsValidLicence()
		{
            // A failed licence check is not an error here; the validator's message is dropped and
            // the certificate check decides instead.
            if (LicenceService.Validator.IsValid(LoadLicenceOrDefault(), out string exception))
            {
                return true;
            }

            // So the result is false only when both the licence validator and the certificate
            // check fail.
            return CertificateCheck.IsValid();
        }

		public bool HasRequestKey => LoadLicenceOrDefault() != null;

		public AppLicence LoadLicenceOrDefault()
		{
			return LicencePersistence.FindOrDefault(AppFeature);
		}

		public List<AppLicence> FindByLicenceFeatureName(string licenseFeatureName)
		{
			return LicencePersistence.FindByLicenceFeatureName(licenseFeatureName);
		}

		public void CreateDefaultRequestKey()
		{
			// Creates a licence with a request key that has no licence number, replacing the keys
			// of any licence already stored for the feature.
			AppLicence appLicence = new AppLicence(AppFeature);
			LicenceService.GenerateRequestKey(appLicence, AppLicencePattern.CatalogueFeaturePatternWithoutLicenceNumber);
			LicencePersistence.AddOrUpdate(appLicence);
		}
	}
}
