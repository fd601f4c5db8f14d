/*
 * Declares reading and saving SecuritySettings, plus two boolean access checks. The type is
 * qualified with Model because an unqualified SecuritySettings would resolve to the namespace.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.SecuritySettings
{
    public interface ISecuritySettingsService
    {
        Task<bool> HttpIsAllowed();
        Task<Model.SecuritySettings> GetSecuritySettings();
        Task SaveSecuritySetting(Model.SecuritySettings securitySettings);
        Task<bool> WanAccessIsAllowed();
    }
}
