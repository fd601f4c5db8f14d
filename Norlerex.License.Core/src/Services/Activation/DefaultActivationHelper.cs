/*
 * Manages the licence of the single feature given to the constructor. It reads and writes that
 * licence through the persistence service and checks licences with the licence service's
 * validator. Request and unlock files go through the serialisation service. A licence is stored
 * only after it passes validation; otherwise the validator's message is thrown as an
 * ActivateLicenceException.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Norlerex.License.Core.Infrastructure;
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;

namespace Norlerex.License.Core.Services.Activation
{
	public class DefaultActivationHelper : IActivationHelper
	{
		private readonly AppFeature AppFeature;

		private readonly ILicenceService LicenceService;

		private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;

		private readonly ILicencePersistence LicencePersistence;

		private readonly ICertificateCheck CertificateCheck;

		public string CurrentStoredRequestKey => LoadLicenceOrDefault().LicenceKeys.RequestKey;

		public DefaultActivationHelper(ILicenceService licenceService, ILicenseOrderSerialisation licenseOrderSerialisation, ILicencePersistence licencePersistence, AppFeature appFeature)
		{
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
			// Validation comes before storing, so an invalid licence never reaches persistence,
			// and the out message becomes the exception text.
			if (LicenceService.Validator.IsValid(appLicence, out string exception))
			{
				LicencePersistence.AddOrUpdate(appLicence);
				return;
			}
			throw new ActivateLicenceException(exception);
		}

		public AppLicence GetMergedAppLicenceFromFile(string fileName)
		{
			// Only the unlock key is taken from the file. Every other value comes from the licence
			// already stored for this feature, which must exist, for example after
			// CreateDefaultRequestKey.
			AppLicence appLicence = LicenseOrderSerialisation.ReadUnlockLicense(fileName);
			AppLicence appLicence2 = LicencePersistence.FindOrDefault(AppFeature);
			appLicence2.LicenceKeys.UnlockKey = appLicence.LicenceKeys.UnlockKey;
			return appLicence2;
		}

		public bool IsValidLicence()
		{
			string exception;
			return LicenceService.Validator.IsValid(LoadLicenceOrDefault(), out exception);
		}

		/// <summary>
		/// True whenever any licence is stored for the feature, whatever its keys hold.
		/// </summary>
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
			// The new licence gets a request key built with the catalogue-feature pattern that has
			// no licence number. AddOrUpdate then overwrites the keys of any licence already
			// stored for this feature.
			AppLicence appLicence = new AppLicence(AppFeature);
			LicenceService.GenerateRequestKey(appLicence, AppLicencePattern.CatalogueFeaturePatternWithoutLicenceNumber);
			LicencePersistence.AddOrUpdate(appLicence);
		}
	}
}
