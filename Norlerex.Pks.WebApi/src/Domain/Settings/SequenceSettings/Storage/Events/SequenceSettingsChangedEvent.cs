/*
 * Wraps the SequenceSettingsDb just saved, which SaveSequenceSetting passes straight to
 * StartPartSelectMode.HandleEvent.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events
{
    public sealed class SequenceSettingsChangedEvent
    {
        public SequenceSettingsChangedEvent(SequenceSettingsDb changedItem)
        {
            ChangedItem = changedItem;
        }

        public SequenceSettingsDb ChangedItem { get; }
    }
}
