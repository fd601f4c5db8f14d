/*
 * Declares reading and saving security settings under /settings/security, plus checks for whether
 * HTTP and WAN access are allowed. Only the typed get and save carry an ApiMethod tag. The two
 * checks and the string overload of save carry none.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.SecuritySettings
{
    [ApiPath("/settings/security")]
    public interface ISecuritySettingsService
    {
        Task<bool> HttpIsAllowed();

        [ApiMethod(ApiMethod.Get)]
        Task<SecuritySettings.Model.SecuritySettings> GetSecuritySettings();

        [ApiMethod(ApiMethod.Post)]
        Task SaveSecuritySetting(SecuritySettings.Model.SecuritySettings securitySettings);

        Task SaveSecuritySetting(string securitySettings);

        Task<bool> WanAccessIsAllowed();
    }
}
