/*
 * Carries the just-saved procedure settings record to subscribers after ProcedureSettingsServiceDb
 * persists a change.
 */
namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Events;

public sealed class ProcedureSettingsChangedEvent
{
    public ProcedureSettingsChangedEvent(ProcedureSettingDb changedItem)
    {
        ChangedItem = changedItem;
    }

    public ProcedureSettingDb ChangedItem { get; }
}
