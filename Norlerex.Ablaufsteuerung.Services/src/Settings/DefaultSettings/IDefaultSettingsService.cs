/*
 * Declares two Post operations that restore default settings. One takes a DefaultSetting. The
 * other takes a SettingsGroup, and its path adds a {group} placeholder.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings
{
    [ApiPath("/settings/defaultsettings")]
    public interface IDefaultSettingsService
    {
        [ApiMethod(ApiMethod.Post)]
        Task RestoreDefaultSettings(DefaultSetting defaultSetting);

        [ApiPath("/settings/defaultsettings/{group}")]
        [ApiMethod(ApiMethod.Post)]
        Task RestoreDefaultSettingsForGroup(SettingsGroup settingsGroupToReset);
    }
}
