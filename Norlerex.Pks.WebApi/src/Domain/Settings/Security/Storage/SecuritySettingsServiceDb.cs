/*
 * Reads and writes the single SecuritySettingsDb row through IDataAccess and caches it in a static
 * field shared by every instance. Get loads the first row once and afterwards serves the cached
 * object. Save updates the row by its id, replaces the cache with the saved object and publishes a
 * SecuritySettingsChangedEvent. GetCurrentSettings returns the cache without touching the
 * database, so it yields null until Get or Save has run.
 */
using Norlerex.Pks.WebApi.Domain.Settings.Security.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Core.Base.Crosscutting.Events;

namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Storage
{
    public sealed class SecuritySettingsServiceDb : ISecuritySettingsServiceDb
    {
        private readonly IEventPublisher EventPublisher;

        private readonly IDataAccess DataAccess;
        private static SecuritySettingsDb SecuritySettingsDb;

        public SecuritySettingsServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
        {
            EventPublisher = eventPublisher;
            DataAccess = dataAccess;
        }

        public SecuritySettingsDb Get()
        {
            if (SecuritySettingsDb != null)
                return SecuritySettingsDb;

            // When the query returns null the cache stays null, so the next call queries again.
            SecuritySettingsDb = DataAccess.FirstOrDefault<SecuritySettingsDb>("Select * from SecuritySettingsDb LIMIT 1", null);

            return SecuritySettingsDb;
        }

        public void Save(SecuritySettingsDb model)
        {
            DataAccess.Execute("Update SecuritySettingsDb " +
                "set HttpsCertificate = @HttpsCertificate, AllowHttpRequests = @AllowHttpRequests, AllowNetworkRequestsFromWan = @AllowNetworkRequestsFromWan, HttpsPassword = @HttpsPassword " +
                "where SecuritySettingsId = @SecuritySettingsId ",
                new { model.HttpsCertificate, model.AllowHttpRequests, model.AllowNetworkRequestsFromWan, model.HttpsPassword, model.SecuritySettingsId }
                );

            SecuritySettingsDb = model;

            EventPublisher.Publish(new SecuritySettingsChangedEvent(model));
        }

        public static SecuritySettingsDb GetCurrentSettings()
        {
            return SecuritySettingsDb;
        }
    }
}
