/*
 * Contract for loading, validating and activating application licences, for creating and saving a
 * request key, and for looking up licences by feature name.
 */
using System.Collections.Generic;
using Norlerex.License.Model;

namespace Norlerex.License.Core.Services.Activation
{
    public interface IActivationHelper
    {
        AppLicence GetMergedAppLicenceFromFile(string fileName);
        AppLicence LoadLicenceOrDefault();
        List<AppLicence> FindByLicenceFeatureName(string licenseFeatureName);
        string CurrentStoredRequestKey { get; }
        bool IsValidLicence();
        bool HasRequestKey { get; }
        void CreateDefaultRequestKey();
        void SaveRequestFile(string fileName);
        void ActivateNewAppLicence(AppLicence appLicence);
    }
}
