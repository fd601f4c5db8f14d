/*
 * Declares an asynchronous read and a save of one DiagnosticSetting, and the save returns no
 * value.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.Diagnostic
{
    public interface IDiagnosticSettingsService
    {
        Task<DiagnosticSetting> GetSetting();
        Task SaveSetting(DiagnosticSetting setting);
    }
}
