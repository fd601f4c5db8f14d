using Norlerex.License.Model;

namespace Norlerex.DCON.Common.Licence.Activation
{
    public interface IActivationHelper
    {
        string CurrentStoredRequestKey { get; }
        void SaveRequestFile(string fileName);
        void ActivateNewAppLicence(AppLicence appLicence);
        AppLicence GetMergedAppLicenceFromFile(string fileName);
        AppLicence LoadLicenceOrDefault();
    }
}
