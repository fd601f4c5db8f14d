/*
 * Keeps the demo licence as a JSON document, encrypted and stored under the Certificate key in the
 * key-value store. Get creates a new record when none is stored and otherwise decrypts the stored
 * one. Reset restarts the period, and both paths end in SaveNewLicence, which recomputes the
 * remaining days before writing. The runtime-licence flag is overwritten on every Get with the
 * result of ActivatableModulesDb.HasSmartLicence.
 */
using System.Text.Json;
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Smart.Services.Hardware.Internal.Demo;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Storage;

namespace Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage
{
    public class DemoLicenceStorage : IDemoLicenceStorage
    {
        private readonly IKeyValueDbService KeyValueStorage;
        private readonly IEncryptionProvider EncryptionProvider;
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private const string KeyInService = "Certificate";
        /// <summary>
        /// Length of a demo period in days, counted from the start date.
        /// </summary>
        private const int DaysDemoLicenceValid = 32;

        public DemoLicenceStorage(IKeyValueDbService keyValueStorage, IEncryptionProvider encryptionProvider, IActivatableModulesDb activatableModulesDb)
        {
            KeyValueStorage = keyValueStorage;
            EncryptionProvider = encryptionProvider;
            ActivatableModulesDb = activatableModulesDb;
        }

        public async Task<DemoLicence> Get()
        {
            var presentItem = KeyValueStorage.GetByKey(KeyInService);

            if (presentItem == null || string.IsNullOrEmpty(presentItem.Value))
            {
                var newItem = GenerateAndSaveNewItem();
                newItem.IsRuntimeVersionLicenced = await IsRuntimeVersionLicenced();
                return newItem;
            }

            var decrpyted = EncryptionProvider.Decrypt(presentItem.Value);
            var realObject = JsonSerializer.Deserialize<DemoLicence>(decrpyted);

            realObject.IsRuntimeVersionLicenced = await IsRuntimeVersionLicenced();
            // IsValid comes from the remaining-day count saved at the last SaveNewLicence and is
            // not recomputed here, so it only changes when a save happens.
            realObject.IsValid = realObject.ValidDaysRemainingForDemoLicence > 0;

            return realObject;
        }

        private DemoLicence GenerateAndSaveNewItem()
        {
            // New demos start at midnight of today's local date and run until midnight 32 days
            // later.
            var newItem = new DemoLicence
            {
                DemoStartedOn = DateTime.Now.Date,
                DemoLicenceValidTill = DateTime.Now.Date.AddDays(DaysDemoLicenceValid),
                LastCheckInCronJobService = DateTime.Now,
                IsValid = true
            };

            SaveNewLicence(newItem);

            return newItem;
        }

        /// <summary>
        /// Loads the record, creating it first if it is missing, then restarts it from the current
        /// local time, time of day included, and saves it.
        /// </summary>
        public async Task Reset()
        {
            var presentItem = await Get();
            var currentDate = DateTime.Now;

            presentItem.DemoStartedOn = currentDate;
            presentItem.DemoLicenceValidTill = currentDate.AddDays(DaysDemoLicenceValid);
            presentItem.IsValid = true;

            SaveNewLicence(presentItem);
        }

        public void SaveNewLicence(DemoLicence newItem)
        {
            var now = DateTime.Now;
            // TimeSpan.Days counts whole days and truncates: saving at 10:00 with the end at
            // midnight 32 days after today gives 31 days 14 hours, stored as 31. A past end date
            // gives a negative count, which is clamped to 0 below.
            newItem.ValidDaysRemainingForDemoLicence = (newItem.DemoLicenceValidTill - now).Days;
            if (newItem.ValidDaysRemainingForDemoLicence < 0) newItem.ValidDaysRemainingForDemoLicence = 0;
            
            var json = JsonSerializer.Serialize(newItem);
            var encrypted = EncryptionProvider.Encrypt(json);
            KeyValueStorage.Update(new Services.Hardware.Internal.KeyValueStorage.Model.KeyValue
            {
                Key = KeyInService,
                Value = encrypted
            });
        }

        /// <summary>
        /// Wraps the synchronous smart-licence check in a completed task.
        /// </summary>
        private Task<bool> IsRuntimeVersionLicenced()
        {
            var modules = ActivatableModulesDb.HasSmartLicence();
            return Task.FromResult(modules);
        }
    }
}
