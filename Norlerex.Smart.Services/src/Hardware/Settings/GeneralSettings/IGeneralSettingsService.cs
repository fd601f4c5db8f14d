/*
 * Contract to read and save the general setting object, plus a separate call that returns the
 * system language as a string.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;

public interface IGeneralSettingsService
{
    Task<GeneralSetting> GetGeneralSetting();
    Task SaveGeneralSetting(GeneralSetting generalSetting);
    Task<string> GetSystemLanguage();
}
