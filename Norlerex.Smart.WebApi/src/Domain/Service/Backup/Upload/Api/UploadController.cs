/*
 * Restores the database from an uploaded backup while keeping the current module activation
 * states. Under a static semaphore it snapshots the activation rows and swaps in the backup
 * database. It then runs migration, rolling back to the recovery copy on failure. Finally it
 * writes the snapshot back, removes the recovery file and publishes the new general settings. Any
 * exception becomes a 400 carrying its message.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.Service.Backup.Upload.Infrastructure;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;
using Norlerex.Smart.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.Upload.Api;

[ApiController]
[Route("/api/v1.0/service/backup/upload")]
public class UploadController : ControllerBase
{
    /// <summary>
    /// Static with one slot, so it is shared across controller instances and admits one restore at
    /// a time.
    /// </summary>
    private static readonly SemaphoreSlim Semaphoreslim = new(1, 1);
    private readonly IActivatableModulesDb ActivatableModules;
    private readonly DatabaseBackupHandler BackupHandler;
    private readonly IEventPublisher EventPublisher;
    private readonly IFileSystem FileSystem;
    private readonly IGeneralSettingsServiceDb GeneralSettingsService;
    private readonly Migration Migration;

    public UploadController(IActivatableModulesDb activatableModules, DatabaseBackupHandler backupHandler,
        Migration migration, IEventPublisher eventPublisher,
        IGeneralSettingsServiceDb generalSettingsService, IFileSystem fileSystem)
    {
        FileSystem = fileSystem;
        GeneralSettingsService = generalSettingsService;
        EventPublisher = eventPublisher;
        Migration = migration;
        BackupHandler = backupHandler;
        ActivatableModules = activatableModules;
    }

    [HttpPost]
    public async Task<IActionResult> Post(RestorePartsRequested backup)
    {
        // A request arriving while a restore holds the slot is turned away at once instead of
        // waiting.
        if (Semaphoreslim.CurrentCount < 1)
            return BadRequest(InvalidRequest.IsInvalid("Someone is already restoring a backup file. Try later."));

        try
        {
            await Semaphoreslim.WaitAsync();

            // Captured before the file is replaced, because the restored database carries its own
            // activation rows.
            var activationStatusDbInMemory = GetActivationStatusDbInMemory();

            BackupHandler.RestoreDatabaseBackupFile(backup);
            await TryToMigrateNewDatabaseOrRollback();
            // Runs after migration, so the rows go into the restored, migrated database. The
            // recovery file is deleted only once both steps succeed.
            RestoreActivationStatusDb(activationStatusDbInMemory);

            BackupHandler.DeleteDatabaseRecoveryFile();
            // Read from the newly active database, so subscribers receive the restored general
            // settings.
            PublishGeneralSettingsChangedEvent();

            return Ok();
        }
        catch (Exception exception)
        {
            return BadRequest(InvalidRequest.IsInvalid(exception.Message));
        }
        finally
        {
            // Frees the slot after success or failure, since the catch returns a result instead of
            // rethrowing.
            Semaphoreslim.Release();
        }
    }

    private void PublishGeneralSettingsChangedEvent()
    {
        var generalSettingFromNewDatabase = GeneralSettingsService.GetGeneralSetting();
        var generalSettingsChangedEvent = new GeneralSettingsChangedEvent(generalSettingFromNewDatabase);
        EventPublisher.Publish(generalSettingsChangedEvent);
    }

    private List<ActivationStatusDb> GetActivationStatusDbInMemory()
    {
        var currentLicensedModules = ActivatableModules.GetAll();

        var availableLicenseStates = new List<ActivationStatusDb>(currentLicensedModules.Count);

        foreach (var currentLicensedModule in currentLicensedModules)
        {
            var activationStatusDb = ActivationStatusDb.FromViewModel(currentLicensedModule);

            availableLicenseStates.Add(activationStatusDb);
        }

        return availableLicenseStates;
    }

    private async Task TryToMigrateNewDatabaseOrRollback()
    {
        try
        {
            await Migration.Execute();
        }
        catch (Exception exception)
        {
            // On migration failure, the pre-restore copy overwrites the restored file and the
            // recovery file is removed. The error is then rethrown so Post answers 400.
            FileSystem.File.Copy(FileAccessWrapper.GetRecoveryDatabasePath(), FileAccessWrapper.GetDatabasePath(), true);
            BackupHandler.DeleteDatabaseRecoveryFile();

            throw new HttpRequestException(
                "Migration error on new database. Rollback to old database." +
                $"Details: {exception}");
        }
    }

    private void RestoreActivationStatusDb(List<ActivationStatusDb> activationStatusDbInMemory)
    {
        // Replaces every activation row with the snapshot, discarding the rows that came with the
        // backup.
        ActivatableModules.DeleteAll();
        ActivatableModules.AddRange(activationStatusDbInMemory);
    }
}
