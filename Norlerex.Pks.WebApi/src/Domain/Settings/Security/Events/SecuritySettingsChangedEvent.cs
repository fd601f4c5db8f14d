/*
 * Carries the SecuritySettingsDb that SecuritySettingsServiceDb.Save has just written, for
 * publishing through IEventPublisher.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Events
{
    public sealed class SecuritySettingsChangedEvent
    {
        public SecuritySettingsChangedEvent(Storage.SecuritySettingsDb changedItem)
        {
            ChangedItem = changedItem;
        }

        public Norlerex.Pks.WebApi.Domain.Settings.Security.Storage.SecuritySettingsDb ChangedItem { get; }
    }
}
