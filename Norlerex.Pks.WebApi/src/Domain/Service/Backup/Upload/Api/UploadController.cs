/*
 * Restores an uploaded database backup through a single POST endpoint, allowing one restore at a
 * time across all requests. Post takes a shared static semaphore and snapshots the current
 * activatable-module rows. It then has DatabaseBackupHandler replace the database and migrates the
 * new database, copying the recovery file back if migration fails. The snapshotted module rows are
 * written into the new database, the recovery file is removed, cached sequence and general
 * settings are cleared, a settings-changed event is published and the image migration is run
 * again. Any exception ends as a 400 carrying its message.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Services.Hardware.Internal.Backup.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Domain.Service.Backup.Upload.Infrastructure;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps.Migrate;
using Norlerex.Pks.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;
using System.IO.Abstractions;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.Upload.Api
{
    [ApiController]
    [Route("/api/v1.0/service/backup/upload")]
    public class UploadController : ControllerBase
    {
        private readonly IActivatableModulesDb ActivatableModules;
        private readonly DatabaseBackupHandler BackupHandler;
        private readonly Migration Migration;
        private readonly IEventPublisher EventPublisher;
        private readonly IGeneralSettingsServiceDb GeneralSettingsService;
        private readonly IFileSystem FileSystem;
        private readonly MigrateExistingDatabaseToOptimizedImages MigrateExistingDatabase;

        /// <summary>
        /// Static, so every request shares it; a count of one allows a single restore at a time.
        /// </summary>
        private static readonly SemaphoreSlim Semaphoreslim = new SemaphoreSlim(1, 1);

        public UploadController(IActivatableModulesDb activatableModules, DatabaseBackupHandler backupHandler, Migration  migration, IEventPublisher eventPublisher,
            IGeneralSettingsServiceDb generalSettingsService, IFileSystem fileSystem, MigrateExistingDatabaseToOptimizedImages migrateExistingDatabase)
        {
            FileSystem = fileSystem;
            MigrateExistingDatabase = migrateExistingDatabase;
            GeneralSettingsService = generalSettingsService;
            EventPublisher = eventPublisher;
            Migration = migration;
            BackupHandler = backupHandler;
            ActivatableModules = activatableModules;
        }
        
        [HttpPost]
        public async Task<IActionResult> Post(RestorePartsRequested backup)
        {
            // A busy request is turned away at once rather than queued. This return sits outside
            // the try, so the finally below never releases a slot that this request did not take.
            if (Semaphoreslim.CurrentCount < 1)
                return BadRequest(InvalidRequest.IsInvalid("Someone is already restoring a backup file. Try later."));

            try
            {
                await Semaphoreslim.WaitAsync();
                // Taken before the restore so that the module activation rows of the running
                // database survive the swap; they are written back only after migration has
                // succeeded.
                var activationStatusDbInMemory = GetActivationStatusDbInMemory();
                // Cleared before the database file is swapped, so no sequence cached from the
                // replaced database is returned afterwards.
                CachedSequenceDbService.CachedSequence = null;
                
                BackupHandler.RestoreDatabaseBackupFile(backup);
                // If migration fails, this method rolls back and throws, which skips every later
                // step; the catch below then returns the rollback message.
                await TryToMigrateNewDatabaseOrRollback();

                RestoreActivationStatusDb(activationStatusDbInMemory);

                // Reached only after migration has succeeded; the rollback path deletes the
                // recovery file itself.
                BackupHandler.DeleteDatabaseRecoveryFile();

                // Cleared before the event is built, so the setting it carries is read again after
                // the restore rather than taken from the cache.
                GeneralSettingsServiceDb.ClearCachedGeneralSetting();
                PublishGeneralSettingsChangedEvent();
                
                MigrateExistingDatabase.ExecuteEvenIfItWasExecutedBefore(); // migrate, if new database does not has new optimized images
                
                return Ok();
            }
            catch (Exception exception)
            {
                // This also receives the wrapped rollback message from
                // TryToMigrateNewDatabaseOrRollback, so the client sees the migration details.
                return BadRequest(InvalidRequest.IsInvalid(exception.Message));
            }
            finally
            {
                Semaphoreslim.Release();
            }
        }

        private void PublishGeneralSettingsChangedEvent()
        {
            var generalSettings = GeneralSettingsService.GetGeneralSetting();
            EventPublisher.Publish(new GeneralSettingsChangedEvent(generalSettings));
        }

        /// <summary>
        /// Converts each module row with FromViewModel into a list sized in advance to the row
        /// count; an empty table gives an empty list.
        /// </summary>
        private System.Collections.Generic.List<ActivationStatusDb> GetActivationStatusDbInMemory()
        {
            var activationStatusDb = ActivatableModules.GetAll();
            
            var result = new System.Collections.Generic.List<ActivationStatusDb>(activationStatusDb.Count);
            
            foreach (ActivatableModule storageActivationStatusDb in activationStatusDb)
            {
                result.Add(ActivationStatusDb.FromViewModel(storageActivationStatusDb));
            }

            return result;
        }

        private async Task TryToMigrateNewDatabaseOrRollback()
        {
            try
            {
                await Migration.Execute();
            }
            catch (Exception exception)
            {
                // Overwrites the database that failed to migrate with the recovery file and then
                // deletes that file, so the previous database is back in place.
                FileSystem.File.Copy(FileAccessWrapper.GetRecoveryDatabasePath(), FileAccessWrapper.GetDatabasePath(), overwrite: true);
                BackupHandler.DeleteDatabaseRecoveryFile();
              
                // Wrapping keeps the original exception text inside the message that Post returns
                // to the client.
                throw new HttpRequestException("Migration error on new database. Rollback to old database." +
                                               $"Details: {exception}");
            }
        }

        private void RestoreActivationStatusDb(System.Collections.Generic.List<ActivationStatusDb> activationStatusDbInMemory)
        {
            // All rows are deleted before the snapshot is added, so the restored backup's own
            // activation rows are replaced rather than merged.
            ActivatableModules.DeleteAll();
            ActivatableModules.AddRange(activationStatusDbInMemory);
        }
    }
}
