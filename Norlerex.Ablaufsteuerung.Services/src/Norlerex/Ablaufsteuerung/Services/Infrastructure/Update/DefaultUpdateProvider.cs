/*
 * Answers whether a newer software version is known, caching the last update result in static
 * fields that every instance shares. GetUpdateResult returns the cached result, or reads the
 * stored JSON from key-value storage at most once until Reset or SetUpdateResult allows another
 * read. SetUpdateResult both caches and stores a new result. HasNewerVersion compares the newest
 * version in the result with the device's current one, and ShouldCheckForUpdates returns the
 * inverse of that answer.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Update.Client.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Update
{
    public sealed class DefaultUpdateProvider : IUpdateProvider
    {
        private readonly ITranslationService TranslationService;

        private readonly IKeyValueStorageService KeyValueStorageService;

        private readonly IDeviceInformationService DeviceInformationService;

        /// <summary>
        /// Shared by all instances. True allows one storage read in GetUpdateResult, and an empty
        /// or failed read sets it to false.
        /// </summary>
        private static bool ShouldCheckOnceIfApiHasAInformation = true;

        private static UpdateResult UpdateResult;

        public DefaultUpdateProvider()
        {
            
        }

        public DefaultUpdateProvider(ITranslationService translationService, IKeyValueStorageService keyValueStorageService, IDeviceInformationService deviceInformationService)
        {
            TranslationService = translationService;
            KeyValueStorageService = keyValueStorageService;
            DeviceInformationService = deviceInformationService;
        }
        
        
        
        public void Reset()
        {
            UpdateResult = null;
            ShouldCheckOnceIfApiHasAInformation = true;
        }

        public string GetInfoTextForAlert()
        {
            return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
        }

        public string GetInfoTextForFooter()
        {
            return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
        }

        /// <summary>
        /// True when no newer version is known, which includes the case where loading or comparing
        /// failed, because HasNewerVersion then returns false.
        /// </summary>
        public async Task<bool> ShouldCheckForUpdates()
        {
            var hasNewerVersion = await HasNewerVersion();
            return !hasNewerVersion;
        }

        public async Task<bool> HasNewerVersion()
        {
            // Any exception from loading or comparing, such as a version part that is not a
            // number, yields false instead of reaching the caller.
            try
            {
                var updateResult = await GetUpdateResult();
                return await HasNewerVersion(updateResult);
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> HasNewerVersion(UpdateResult updateResult)
        {
            var currentSoftwareVersion = await DeviceInformationService.GetCurrentSoftwareVersion();
            // The literal devel version is never reported as outdated.
            if (currentSoftwareVersion=="devel")
            {
                return false;
            }
            
            // Versions are compared part by part as numbers, so "1.10.0" is newer than "1.9.9".
            // Missing parts count as 0, and an empty version string makes the parse throw.
            if (CompareVersions(updateResult.NewestVersionNumber, currentSoftwareVersion) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a positive value when first is newer. For example, 1.2 against 1.2.0 returns 0,
        /// while 2.0 against 1.9 returns positive at the first part. A part such as 2-rc makes
        /// int.Parse throw FormatException.
        /// </summary>
        private static int CompareVersions(string first, string second)
        {
            var firstParts = first.Split('.');
            var secondParts = second.Split('.');
            var length = Math.Max(firstParts.Length, secondParts.Length);
            for (var i = 0; i < length; i++)
            {
                var firstPart = i < firstParts.Length ? int.Parse(firstParts[i]) : 0;
                var secondPart = i < secondParts.Length ? int.Parse(secondParts[i]) : 0;
                if (firstPart != secondPart)
                {
                    return firstPart.CompareTo(secondPart);
                }
            }

            return 0;
        }

        /// <summary>
        /// The static cache is set before the write, so later calls see the new result even if the
        /// storage write throws. The JSON is stored under the same UpdateResult key that
        /// GetUpdateResult reads.
        /// </summary>
        public async Task SetUpdateResult(UpdateResult updateResult)
        {
            UpdateResult = updateResult;
            ShouldCheckOnceIfApiHasAInformation = true;
            var keyValue = new Hardware.Internal.KeyValueStorage.Model.KeyValue("UpdateResult",
                JObject.FromObject(UpdateResult).ToString());
            await KeyValueStorageService.CreateOrUpdateKey(keyValue);
        }

        public async Task<UpdateResult> GetUpdateResult()
        {
            if (UpdateResult != null)
            {
                return UpdateResult;
            }

            // After one empty or failed read, storage is not asked again, and an empty result
            // comes back until Reset or SetUpdateResult runs.
            if (!ShouldCheckOnceIfApiHasAInformation)
            {
                return new UpdateResult();
            }

            try
            {
                var result = await KeyValueStorageService.GetValueFromKey("UpdateResult");
                if (result == null)
                {
                    ShouldCheckOnceIfApiHasAInformation = false;
                    return new UpdateResult();
                }

                // A parse error lands in the catch below and also switches off further reads.
                UpdateResult = JObject.Parse(result).ToObject<UpdateResult>();
            }
            catch (Exception)
            {
                ShouldCheckOnceIfApiHasAInformation = false;
                return new UpdateResult();
            }

            return UpdateResult;
        }
    }
}
