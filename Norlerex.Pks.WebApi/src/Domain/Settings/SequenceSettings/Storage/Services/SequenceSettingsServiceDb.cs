/*
 * Loads and saves the single SequenceSettingsDb row through IDataAccess and keeps it in a static
 * field that every instance shares. GetSequenceSetting queries only while that cache is null.
 * SaveSequenceSetting updates the row matched by SequenceSettingsId, stores the saved object as
 * the cache and then awaits StartPartSelectMode.HandleEvent with a SequenceSettingsChangedEvent.
 * The change reaches StartPartSelectMode by a direct call, not through an event publisher.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using Norlerex.Pks.WebApi.Process.Modes;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services
{
    public sealed class SequenceSettingsServiceDb : ISequenceSettingsServiceDb
    {
        private readonly StartPartSelectMode StartPart;

        private readonly IDataAccess DataAccess;
        private static SequenceSettingsDb ItemInDatabase;

        public SequenceSettingsServiceDb(StartPartSelectMode startPart, IDataAccess dataAccess)
        {
            StartPart = startPart;
            DataAccess = dataAccess;
        }

        public SequenceSettingsDb GetSequenceSetting()
        {
            if (ItemInDatabase != null)
                return ItemInDatabase;

            // A null result is cached as null, so the query runs again on the next call until a
            // row is found.
            var sequenceSettingsDb = DataAccess.FirstOrDefault<SequenceSettingsDb>("Select * from SequenceSettingsDb LIMIT 1", null);
            ItemInDatabase = sequenceSettingsDb;

            return sequenceSettingsDb;
        }

        public async Task SaveSequenceSetting(SequenceSettingsDb sequenceSettingsDb)
        {
            DataAccess.Execute("Update SequenceSettingsDb " +
                   "Set ActiveSequenceIdentifier = @ActiveSequenceIdentifier, OperatingMode = @OperatingMode, IsOperatorAllowedToChangeTheActiveSequenceIdentifier = @IsOperatorAllowedToChangeTheActiveSequenceIdentifier, IsPartSensorPresent = @IsPartSensorPresent, IsBarCodeScannerActive = @IsBarCodeScannerActive " +
                   " where SequenceSettingsId = @SequenceSettingsId ",
                   new { sequenceSettingsDb.ActiveSequenceIdentifier, sequenceSettingsDb.OperatingMode, sequenceSettingsDb.IsOperatorAllowedToChangeTheActiveSequenceIdentifier, sequenceSettingsDb.IsPartSensorPresent, sequenceSettingsDb.IsBarCodeScannerActive, sequenceSettingsDb.SequenceSettingsId }
                   );

            // The cache is replaced before HandleEvent runs, so GetSequenceSetting called during
            // the handler already returns the saved object.
            ItemInDatabase = sequenceSettingsDb;

            await StartPart.HandleEvent(new SequenceSettingsChangedEvent(sequenceSettingsDb));
        }
    }
}
