using Norlerex.License.Model;

namespace Norlerex.DrariNo.Integration.Views.LicenceActivation
{
    /// <summary>
    /// Loading, storing and activating this program's licence and its request key.
    /// </summary>
    public interface IActivationHelper
    {
        string CurrentStoredRequestKey { get; }
        bool HasRequestKey { get; }
        void SaveRequestFile(string fileName);
        void ActivateNewAppLicence(AppLicence appLicence);
        AppLicence GetMergedAppLicenceFromFile(string fileName);
        bool IsValidLicence();
        AppLicence LoadLicenceOrDefault();
        void CreateDefaultRequestKey();
    }
}
