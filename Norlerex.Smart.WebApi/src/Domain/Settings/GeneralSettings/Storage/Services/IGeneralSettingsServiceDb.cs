/*
 * Reads and saves the general settings record; AuditingService reads its SystemLanguage.
 */
namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;

public interface IGeneralSettingsServiceDb
{
    GeneralSettingDb GetGeneralSetting();
    void SaveGeneralSetting(GeneralSettingDb generalSettingDb);
}
