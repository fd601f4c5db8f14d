/*
 * Handles licence activation for one feature, given as an id, a name and an order number. It loads
 * the stored licence from the all-user store or, failing that, the one-user store, and can write a
 * request file from it. It can also merge an unlock key read from a file into that licence, and it
 * validates and saves an activated licence to the all-user store. Each lookup builds the feature
 * afresh from the constructor strings.
 */
using Norlerex.License.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;
using System.Globalization;

namespace Norlerex.DCON.Common.Licence.Activation
{
    public class ActivationHelper : IActivationHelper
    {
        #region Private Fields

        private readonly ILicenceService LicenceService;

        private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;

        private readonly ILicencePersistence LicencePersistenceOneUser;

        private readonly string LicenceFeatureId;

        private readonly string LicenceFeatureName;

        private readonly string OrderNumber;
        private readonly ILicencePersistence LicencePersistenceAllUser;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Needs a stored licence for the feature in one of the two stores; when neither has one,
        /// LoadLicenceOrDefault returns null and this dereference throws.
        /// </summary>
        public string CurrentStoredRequestKey => LoadLicenceOrDefault().LicenceKeys.RequestKey;

        #endregion Public Properties

        #region Public Constructors

        public ActivationHelper(ILicenceService licenceService, ILicenseOrderSerialisation licenseOrderSerialisation, ILicencePersistence licencePersistenceOneUser, ILicencePersistence licencePersistenceAllUser, string licenceFeatureId, string licenceFeatureName, string orderNumber)
        {
            LicencePersistenceAllUser = licencePersistenceAllUser;
            LicenceService = licenceService;
            LicenseOrderSerialisation = licenseOrderSerialisation;
            LicencePersistenceOneUser = licencePersistenceOneUser;
            LicenceFeatureId = licenceFeatureId;
            LicenceFeatureName = licenceFeatureName;
            OrderNumber = orderNumber;
        }

        #endregion Public Constructors

        #region Public Methods

        public void SaveRequestFile(string fileName)
        {
            // Writes whatever licence is stored now, all-user first; with nothing stored, null is
            // handed to the writer.
            LicenseOrderSerialisation.WriteRequestFile(this.LoadLicenceOrDefault(), fileName);
        }

        public void ActivateNewAppLicence(AppLicence appLicence)
        {
            string errorCode;

            // The error code from a failed validation ends up in LicenceInformationText of the
            // thrown exception.
            if (LicenceService.Validator.IsValid(appLicence, out errorCode))
            {
                // Saves only to the all-user store, even when the licence was first found in the
                // one-user store.
                LicencePersistenceAllUser.AddOrUpdate(appLicence);
            }
            else
            {
                throw new ActivateLicenceException(errorCode);
            }
        }

        public AppLicence GetMergedAppLicenceFromFile(string fileName)
        {
            // Only the unlock key is taken from the file; request key, feature and usage dates
            // come from the stored licence.
            var loaded = LicenseOrderSerialisation.ReadUnlockLicense(fileName);
            var current = LoadLicenceOrDefault();
            current.LicenceKeys.UnlockKey = loaded.LicenceKeys.UnlockKey;
            // The merged licence is not saved here; it is stored only once it is passed to
            // ActivateNewAppLicence and passes validation.
            return current;
        }

        #endregion Public Methods

        #region Private Methods

        private AppFeature GetAppFeature()
        {
            // NumberStyles.None accepts plain digits only, so "251" parses while " 251" or "-1"
            // throws FormatException.
            return new AppFeature(int.Parse(LicenceFeatureId, NumberStyles.None, CultureInfo.InvariantCulture), LicenceFeatureName, OrderNumber);
        }

        public AppLicence LoadLicenceOrDefault()
        {
            var appLicence = LicencePersistenceAllUser.FindOrDefault(GetAppFeature());
            // The one-user store is consulted only when the all-user store has no entry for the
            // feature.
            appLicence = appLicence ?? LicencePersistenceOneUser.FindOrDefault(GetAppFeature());

            return appLicence;
        }

        #endregion Private Methods
    }
}
