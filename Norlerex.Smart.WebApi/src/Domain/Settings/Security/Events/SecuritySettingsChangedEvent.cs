/*
 * Event published by SecuritySettingsServiceDb.Save, carrying the saved SecuritySettingsDb
 * instance.
 */
namespace Norlerex.Smart.WebApi.Domain.Settings.Security.Events;

public sealed class SecuritySettingsChangedEvent
{
   public SecuritySettingsChangedEvent(Storage.SecuritySettingsDb changedItem)
   {
      ChangedItem = changedItem;
   }

   public Storage.SecuritySettingsDb ChangedItem { get; }
}
