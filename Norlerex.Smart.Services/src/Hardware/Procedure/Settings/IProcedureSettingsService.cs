/*
 * Contract to load the procedure setting object and to save one back as a whole.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;

namespace Norlerex.Smart.Services.Hardware.Procedure.Settings;

public interface IProcedureSettingsService
{
    Task<ProcedureSetting> GetProcedureSetting();
    Task SaveProcedureSetting(ProcedureSetting procedureSetting);
}
