/*
 * Declares reading and saving the general setting, with a Post-tagged save taking the model and an
 * untagged overload taking a string. It also declares an untagged asynchronous read of the system
 * language as a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings
{
    [ApiPath("/settings/general")]
    public interface IGeneralSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<GeneralSetting> GetGeneralSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveGeneralSetting(GeneralSetting generalSetting);

        Task SaveGeneralSetting(string generalSetting);

        Task<string> GetSystemLanguage();
    }
}
