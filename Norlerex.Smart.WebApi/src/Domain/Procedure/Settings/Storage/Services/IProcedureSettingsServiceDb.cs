/*
 * Storage contract that reads and saves the procedure settings record as a whole.
 */
namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Services;

public interface IProcedureSettingsServiceDb
{
    ProcedureSettingDb GetProcedureSettings();
    void SaveProcedureSettings(ProcedureSettingDb procedureSettingsDb);
}
