using System.Linq;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services
{
    public sealed class GeneralSettingsServiceDb : IGeneralSettingsServiceDb
    {
        /// <summary>
        /// Static, so the cached row is shared by every instance of this service and lives for the
        /// whole process; it is filled on the first read and replaced on each save. A backup restore
        /// clears it (<see cref="ClearCachedGeneralSetting"/>), so the next read takes the restored row.
        /// </summary>
        private static GeneralSettingDb _inDatabaseItem;
        private readonly IEventPublisher _eventPublisher;
        private readonly IDataAccess _dataAccess;

        public GeneralSettingsServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
        {
            _eventPublisher = eventPublisher;
            _dataAccess = dataAccess;
        }

        public GeneralSettingDb GetGeneralSetting()
        {
           // Only the first row is read, and an empty table yields null, which is then never
           // cached, so the query runs again on the next call.
           return _inDatabaseItem ?? (_inDatabaseItem = _dataAccess.FirstOrDefault<GeneralSettingDb>("Select * from GeneralSettingsDb LIMIT 1"));
        }

        public static void ClearCachedGeneralSetting()
        {
            _inDatabaseItem = null;
        }

        public void SaveGeneralSetting(GeneralSettingDb generalSettingDb)
        {
            _dataAccess.Execute("Update GeneralSettingsDb SET DeviceName = @DeviceName, SystemLanguage = @SystemLanguage where GeneralSettingId = @GeneralSettingId",
                new
                {
                    generalSettingDb.DeviceName, generalSettingDb.SystemLanguage, generalSettingDb.GeneralSettingId
                });
            // The cache is updated only after the UPDATE has run, so a failing Execute leaves the
            // previous cached row in place and publishes no event.
            _inDatabaseItem = generalSettingDb; 
            _eventPublisher.Publish(new GeneralSettingsChangedEvent(generalSettingDb));
        }
    }
}
