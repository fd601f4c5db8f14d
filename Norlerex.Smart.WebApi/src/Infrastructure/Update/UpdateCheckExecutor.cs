/*
 * Performs one update check: records the check time in the key-value store and a static cache,
 * asks the update checker for the status, marks the server reachable, then stores the serialized
 * result and newest version before returning a small summary. On failure the cache is marked
 * unreachable and the exception propagates to the caller.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Storage;
using Norlerex.Smart.WebApi.OpcUa.Objects.SoftwareItemIdentification;
using Norlerex.Update.Client.Check;
using Newtonsoft.Json;
using System.Globalization;

namespace Norlerex.Smart.WebApi.Infrastructure.Update;

public class UpdateCheckExecutor : IUpdateCheckExecutor
{
    private readonly IUpdateChecker UpdateChecker;
    private readonly IKeyValueDbService KeyValueDbService;
    private readonly IDateTimeProvider DateTimeProvider;

    public UpdateCheckExecutor(IUpdateChecker updateChecker, IKeyValueDbService keyValueDbService, IDateTimeProvider dateTimeProvider) {
        DateTimeProvider = dateTimeProvider;
        KeyValueDbService = keyValueDbService;
        UpdateChecker = updateChecker;
    }

    public UpdateState CheckForUpdate() {
        // Invariant culture gives the stored time the same text format on any locale; it is
        // written before the check, so it is stored even when the check then fails.
        KeyValueDbService.Update(new KeyValue("LastTimeVersionWasSuccessfullyChecked", DateTimeProvider.CurrentDateTime.ToString(CultureInfo.InvariantCulture)));
        UpdateCheckCache.LastTimeUpdateChecked = DateTimeProvider.CurrentDateTime;

        var updateResult = TryToGetUpdateResult();

        // Only reached when GetStatus did not throw, so the flag is set true right after a
        // successful check.
        UpdateCheckCache.CanUpdateServerBeReached = true;
        UpdateKeyValues(updateResult);
        return new UpdateState() { HasNewerVersion = updateResult.HasNewerVersion, NewestVersionNumber = updateResult.NewestVersionNumber };
    }

    private Norlerex.Update.Client.Model.UpdateResult TryToGetUpdateResult() {
        Norlerex.Update.Client.Model.UpdateResult updateResult;
        try {
            updateResult = UpdateChecker.GetStatus();
            UpdateCheckCache.UpdateResult = updateResult;
        } catch {
            UpdateCheckCache.CanUpdateServerBeReached = false;
            // The bare throw rethrows the original exception with its stack trace, after the flag
            // has been set.
            throw;
        }

        return updateResult;
    }

    private void UpdateKeyValues(Norlerex.Update.Client.Model.UpdateResult updateResult) {
        KeyValueDbService.Update(new KeyValue("UpdateResult", JsonConvert.SerializeObject(updateResult)));
        KeyValueDbService.Update(new KeyValue("LatestVersion", updateResult.NewestVersionNumber));
    }
}
