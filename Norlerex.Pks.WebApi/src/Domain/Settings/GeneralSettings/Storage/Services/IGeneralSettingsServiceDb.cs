
/*
 * Declares get and save of the GeneralSettingDb object; AuditingService reads SystemLanguage from
 * it to format audit values.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services
{
    public interface IGeneralSettingsServiceDb
    {
        GeneralSettingDb GetGeneralSetting();
        void SaveGeneralSetting(GeneralSettingDb generalSettingDb);
    }
}
