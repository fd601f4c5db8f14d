using Norlerex.License.Model;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public interface IDefaultLicenceProvider
    {
        AppLicence GetItem(AvailableProducts product);
        LicenceStatus QueryLicenceStatus(AvailableProducts product);
        AppLicence CreateNewRequestKey(AvailableProducts product);
        bool IsAllowedToUseProductive(uint orderNumber);
        void PropagateProductUsage(uint orderNumber);
        bool CanUseDemoMode(AvailableProducts product);
        int GetRemainingDays(AvailableProducts product);
    }
}
