/*
 * Declares get and save for a DiagnosticSettingDb object, with no key or id passed.
 */
namespace Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services
{
    public interface IDiagnosticSettingsServiceDb
    {
        DiagnosticSettingDb GetDiagnosticSetting();
        void SaveDiagnosticSetting(DiagnosticSettingDb setting);
    }
}
