/*
 * Keeps the latest update result in static fields, so all instances share it, and stores it as
 * JSON under the "UpdateResult" key. GetUpdateResult returns the cached value. When nothing is
 * cached, it reads storage; after a missing key or any error it stops reading and returns an empty
 * UpdateResult until SetUpdateResult or Reset allows the read again. ShouldCheckForUpdates is the
 * inverse of HasNewerVersion, so it is true only while no newer version is known.
 */
using System.Globalization;
using System.Text.Json;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Update.Client.Model;

namespace Norlerex.Smart.Services.Infrastructure.Update;

public sealed class DefaultUpdateProvider : IUpdateProvider
{
    private readonly ITranslationService TranslationService;
    private readonly IKeyValueStorageService KeyValueStorageService;

    /// <summary>
    /// Static, so one failed storage read stops further reads for every instance in the process.
    /// </summary>
    private static bool ShouldCheckOnceIfApiHasAInformation = true;
    private static UpdateResult UpdateResult;

    /// <summary>
    /// This constructor leaves both services null; translation and any storage access then throw
    /// NullReferenceException.
    /// </summary>
    public DefaultUpdateProvider()
    {
    }

    public DefaultUpdateProvider(ITranslationService translationService, IKeyValueStorageService keyValueStorageService)
    {
        TranslationService = translationService;
        KeyValueStorageService = keyValueStorageService;
    }

    public string GetInfoTextForAlert()
    {
        return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
    }

    public string GetInfoTextForFooter()
    {
        return TranslationService.Translate("MessageNewSoftwareVersionAvailable");
    }

    public async Task<bool> ShouldCheckForUpdates()
    {
        var result = await HasNewerVersion();
        return !result;
    }

    public async Task<bool> HasNewerVersion()
    {
        var updateResult = await GetUpdateResult();
        return updateResult.HasNewerVersion;
    }

    public async Task SetUpdateResult(UpdateResult updateResult)
    {
        // The cache is updated before the storage write, so even if the write fails, the new value
        // is kept in memory.
        UpdateResult = updateResult;
        ShouldCheckOnceIfApiHasAInformation = true;
        var info = new KeyValue("UpdateResult", JsonSerializer.Serialize(UpdateResult));
        await KeyValueStorageService.CreateOrUpdateKey(info);
    }

    public async Task<UpdateResult> GetUpdateResult()
    {
        if (UpdateResult != null)
            return UpdateResult;

        if (!ShouldCheckOnceIfApiHasAInformation) return new UpdateResult();

        try
        {
            // A null value means the key is absent. The flag is then cleared, so later calls
            // return an empty result without reading storage again.
            var updateJson = await KeyValueStorageService.GetValueFromKey("UpdateResult");
            if (updateJson == null)
            {
                ShouldCheckOnceIfApiHasAInformation = false;
                return new UpdateResult();
            }

            UpdateResult = JsonSerializer.Deserialize<UpdateResult>(updateJson);

            // The rewrite is applied to the cached object, so later calls return the "/de/" link
            // without redoing it. A null ChangeLogUrl stays null.
            if (CultureInfo.CurrentCulture.Name.IsTheSameIgnoreCase("de"))
            {
                // ChangelogUrl muss u.U. noch angepasst werden
                UpdateResult.ChangeLogUrl =
                    UpdateResult.ChangeLogUrl?.Replace("/en/", "/de/", StringComparison.InvariantCultureIgnoreCase);
            }
        }
        catch (Exception)
        {
            // Any error, including malformed JSON, also stops further storage reads until Reset or
            // SetUpdateResult.
            ShouldCheckOnceIfApiHasAInformation = false;
            return new UpdateResult();
        }

        return UpdateResult;
    }

    public void Reset()
    {
        // Clearing the cache and setting the flag makes the next GetUpdateResult read storage
        // again.
        UpdateResult = null;
        ShouldCheckOnceIfApiHasAInformation = true;
    }
}
