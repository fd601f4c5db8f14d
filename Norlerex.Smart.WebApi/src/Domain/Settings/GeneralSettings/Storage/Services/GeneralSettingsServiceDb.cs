/*
 * Reads and writes the single general-settings row and keeps it in a static field shared by every
 * instance. The first GetGeneralSetting call loads the row, and later calls return that same
 * object, so callers modify the shared instance directly. SaveGeneralSetting runs the UPDATE,
 * replaces the cached object and then publishes GeneralSettingsChangedEvent.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;

public sealed class GeneralSettingsServiceDb : IGeneralSettingsServiceDb
{
   private readonly IEventPublisher EventPublisher;
   private readonly IDataAccess DataAccess;
   /// <summary>
   /// Static, so the cache outlives each service instance. It is null until a read finds a row or a
   /// save runs.
   /// </summary>
   private static GeneralSettingDb InDatabaseItem;

   public GeneralSettingsServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
   {
      EventPublisher = eventPublisher;
      DataAccess = dataAccess;
   }

   public GeneralSettingDb GetGeneralSetting()
   {
      if (InDatabaseItem != null)
      {
         return InDatabaseItem;
      }

      // If this yields null, null is cached and the next call queries again.
      InDatabaseItem = DataAccess.FirstOrDefault<GeneralSettingDb>("Select * from GeneralSettingsDb LIMIT 1");
      return InDatabaseItem;
   }

   public void SaveGeneralSetting(GeneralSettingDb generalSettingDb)
   {
      DataAccess.Execute(
         "Update GeneralSettingsDb SET DeviceName = @DeviceName, SystemLanguage = @SystemLanguage, LoggingSetting = @LoggingSetting where GeneralSettingId = @GeneralSettingId",
         new
         {
            generalSettingDb.DeviceName,
            generalSettingDb.SystemLanguage,
            generalSettingDb.LoggingSetting,
            generalSettingDb.GeneralSettingId
         });

      // Set only after Execute returns. If the UPDATE throws, the cache and the event are both
      // left untouched.
      InDatabaseItem = generalSettingDb;

      var @event = new GeneralSettingsChangedEvent(generalSettingDb);
      EventPublisher.Publish(@event);
   }
}
