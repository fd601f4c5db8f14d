/*
 * Reads and writes the single security-settings row through a static field shared by every
 * instance. Get loads the row on first use and afterwards returns the same object. Save updates
 * the row, replaces the cached object and publishes SecuritySettingsChangedEvent.
 * GetCurrentSettings reads the field without touching the database.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Events;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;

public sealed class SecuritySettingsServiceDb : ISecuritySettingsServiceDb
{
   private readonly IEventPublisher EventPublisher;
   private readonly IDataAccess DataAccess;

   /// <summary>
   /// Stays null until a Get finds a row or a Save runs.
   /// </summary>
   private static SecuritySettingsDb SecuritySettingsDb;

   public SecuritySettingsServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
   {
      EventPublisher = eventPublisher;
      DataAccess = dataAccess;
   }

   public SecuritySettingsDb Get()
   {
      if (SecuritySettingsDb != null)
      {
         return SecuritySettingsDb;
      }

      // If this yields null, null is cached and the next call queries again.
      SecuritySettingsDb = DataAccess.FirstOrDefault<SecuritySettingsDb>("Select * from SecuritySettingsDb LIMIT 1");
      return SecuritySettingsDb;
   }

   public void Save(SecuritySettingsDb model)
   {
      DataAccess.Execute(
         "Update SecuritySettingsDb set HttpsCertificate = @HttpsCertificate, AllowHttpRequests = @AllowHttpRequests, AllowNetworkRequestsFromWan = @AllowNetworkRequestsFromWan, HttpsPassword = @HttpsPassword where SecuritySettingsId = @SecuritySettingsId ",
        new
        {
           model.HttpsCertificate,
           model.AllowHttpRequests,
           model.AllowNetworkRequestsFromWan,
           model.HttpsPassword,
           model.SecuritySettingsId
        });

      SecuritySettingsDb = model;

      var @event = new SecuritySettingsChangedEvent(model);
      EventPublisher.Publish(@event);
   }

   /// <summary>
   /// Returns null if neither Get nor Save has set the field yet, and never queries the database.
   /// </summary>
   public static SecuritySettingsDb GetCurrentSettings()
   {
      return SecuritySettingsDb;
   }
}
