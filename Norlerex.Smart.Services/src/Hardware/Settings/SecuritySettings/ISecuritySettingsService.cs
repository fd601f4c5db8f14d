/*
 * Contract to read and save security settings, plus two yes-or-no checks for HTTP access and WAN
 * access.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Settings.SecuritySettings;

public interface ISecuritySettingsService
{
    Task<bool> HttpIsAllowed();
    Task<Model.SecuritySettings> GetSecuritySettings();
    Task SaveSecuritySetting(Model.SecuritySettings securitySettings);
    Task<bool> WanAccessIsAllowed();
}
