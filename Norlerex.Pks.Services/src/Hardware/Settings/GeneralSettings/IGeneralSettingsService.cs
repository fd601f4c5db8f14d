/*
 * Declares reading and saving the GeneralSetting, plus a separate call that returns the system
 * language as a string.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.GeneralSettings
{
    public interface IGeneralSettingsService
    {
        Task<GeneralSetting> GetGeneralSetting();
        Task SaveGeneralSetting(GeneralSetting generalSetting);
        Task<string> GetSystemLanguage();
    }
}
