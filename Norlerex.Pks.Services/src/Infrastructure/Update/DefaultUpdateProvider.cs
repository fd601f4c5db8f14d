/*
 * Decides whether a newer software version is available and supplies translated texts for that
 * notice. The update result is held in static fields shared by every instance. SetUpdateResult
 * stores it in memory and in the key-value storage under "UpdateResult". GetUpdateResult returns
 * the memory copy if there is one; otherwise it reads storage, and after a missing or failed read
 * it won't read again until SetUpdateResult or Reset. Version comparison strips the dots and
 * compares the remaining digits as integers.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Update.Client.Model;
using System;
using System.Globalization;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.Update
{
    /// <summary>
    /// Beinhaltet den Standart Update Provider der für das Projekt geadpatet wurde.
    /// </summary>
    public sealed class DefaultUpdateProvider : IUpdateProvider
    {
        /// <summary>
        /// Leaves both services null, so members that translate or use storage need the other
        /// constructor.
        /// </summary>
        public DefaultUpdateProvider()
        {

        }
        public DefaultUpdateProvider(
            ITranslationService translationService,
            IKeyValueStorageService keyValueStorageService
)
        {
            TranslationService = translationService;
            KeyValueStorageService = keyValueStorageService;
        }

        private readonly ITranslationService TranslationService; 
        private readonly IKeyValueStorageService KeyValueStorageService;

        /// <summary>
        /// Hier wird der Info Text gehohlt für das Info Alert auf dem Loginscreen.
        /// </summary>
        public string GetInfoTextForAlert()
        {
            return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
        }

        /// <summary>
        /// Hier wird der Info Text gehohlt für Fußzeile.
        /// </summary>
        public string GetInfoTextForFooter()
        {
            return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
        }

        /// <summary>
        /// Soll überprüft werden?
        /// </summary>
        public async Task<bool> ShouldCheckForUpdates(string installedVersion)
        {
            // Returns the opposite of HasNewerVersion, so any failure there, which yields false,
            // makes this return true.
            var newerVersionExists = await HasNewerVersion(installedVersion);
            if (newerVersionExists)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gibt es eine neuere Version?
        /// </summary>
        public async Task<bool> HasNewerVersion(string installedVersion)
        {
            // Any exception from loading or parsing is swallowed and reported as no newer version.
            try
            {
                var updateResult = await GetUpdateResult();
                return HasNewerVersion(updateResult, installedVersion);
            }
            catch
            {
            }
            return false;
        }

        private static bool HasNewerVersion(UpdateResult updateResult, string installedVersion)
        {
            // Dots are removed before parsing, so "2.1.0" becomes 210 and "2.0.5" becomes 205, and
            // 210 > 205 reports a newer version; non-numeric text makes int.Parse throw.
            int availableVersion = int.Parse(updateResult.NewestVersionNumber.Replace(".", ""));
            int runningVersion = int.Parse(installedVersion.Replace(".", ""));
            if (availableVersion > runningVersion)
                return true;
            return false;
        }

        public async Task SetUpdateResult(UpdateResult updateResult)
        {
            UpdateResult = updateResult;
            ShouldCheckOnceIfApiHasAInformation = true;
            // Serialized with default JsonSerializer options, which the read in GetUpdateResult
            // also uses.
            var info = new KeyValue("UpdateResult", JsonSerializer.Serialize(UpdateResult));

            await KeyValueStorageService.CreateOrUpdateKey(info);
        }

        /// <summary>
        /// Static, like UpdateResult, so a missing or failed storage read blocks further reads for
        /// all instances until SetUpdateResult or Reset.
        /// </summary>
        private static bool ShouldCheckOnceIfApiHasAInformation = true;

        public async Task<UpdateResult> GetUpdateResult()
        {
            //Kontrolliert wird, ob dier Updateresult bereits vom Update Mechanismus gesetzt wurde. In diesem Fall wird dieser Wert zurückgegeben.
            if (UpdateResult != null)
                return UpdateResult;

            // After one missing or failed storage read, callers get an empty UpdateResult without
            // storage being queried again.
            if (!ShouldCheckOnceIfApiHasAInformation)
                return new UpdateResult();

            try
            {
                //Wenn keine Infos gesetzt wurden, wird der Wert aus der Datenbank versucht zu holen.
                var updateJson = await KeyValueStorageService.GetValueFromKey("UpdateResult");
                if (updateJson == null)
                {
                    ShouldCheckOnceIfApiHasAInformation = false;
                    return new UpdateResult();
                }

                UpdateResult = JsonSerializer.Deserialize<UpdateResult>(updateJson);
                // When the current culture's name matches "de", the changelog link's "/en/"
                // segment is switched to "/de/", and the changed value stays cached.
                if (CultureInfo.CurrentCulture.Name.IsTheSameIgnoreCase("de"))
                {
                    UpdateResult.ChangeLogUrl = UpdateResult.ChangeLogUrl?.Replace("/en/", "/de/");
                }
            }
            catch (Exception)
            {
                ShouldCheckOnceIfApiHasAInformation = false;
                return new UpdateResult();
            }

            return UpdateResult;
        }

        /// <summary>
        /// Clears the cached result and allows another storage read; the stored key itself is kept.
        /// </summary>
        public void Reset()
        {
            UpdateResult = null;
            ShouldCheckOnceIfApiHasAInformation = true;
        }

        private static UpdateResult UpdateResult = null;
    }
}
