/*
 * Startup step that moves the product images of every stored sequence into the sequence images
 * service and then saves each sequence with an empty image list. A key-value entry marks the
 * migration as done, so Execute runs it only once, while ExecuteEvenIfItWasExecutedBefore skips
 * that check. A failure on a single sequence is recorded as a system message and does not stop the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Internal.KeyValue.Storage;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Domain.SequencesDbImages;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps.Migrate
{
    public class MigrateExistingDatabaseToOptimizedImages : IAsyncStartupStep
    {
        private readonly ISequenceDbService SequenceDbService;
        private readonly ISystemMessageServiceDb MessageServiceDb;
        private readonly ISequenceImagesService SequenceImagesService;
        private readonly IKeyValueDbService KeyValueDbService;

        public int StepNumber => 201;
        public IApplicationBuilder AppBuilder { get; set; }

        public MigrateExistingDatabaseToOptimizedImages(ISequenceDbService sequenceDbService, ISystemMessageServiceDb messageServiceDb, ISequenceImagesService sequenceImagesService, IKeyValueDbService keyValueDbService)
        {
            SequenceDbService = sequenceDbService;
            MessageServiceDb = messageServiceDb;
            SequenceImagesService = sequenceImagesService;
            KeyValueDbService = keyValueDbService;
        }

        public virtual Task Execute()
        {
            if (HasAlreadyMigrated()) return Task.CompletedTask;
            ExecuteEvenIfItWasExecutedBefore();
            return Task.CompletedTask;
        }

        public virtual void ExecuteEvenIfItWasExecutedBefore()
        {
            var allSequences = SequenceDbService.GetAll();
            foreach (var currentSequence in allSequences)
            {
                try
                {
                    MigrateSingleEntry(currentSequence);
                }
                catch (Exception exception)
                {
                    TryToLogError(exception);
                }
            }

            // This is set even when some sequences failed, so Execute does not retry those on a
            // later start.
            SetMigrated();
        }

        private bool HasAlreadyMigrated()
        {
            var currentValue = KeyValueDbService.GetByKey("MigrateExistingDatabaseToOptimizedImages");
            // Any non-empty value counts as migrated. A missing entry or an empty value returns
            // false.
            if (currentValue != null && !string.IsNullOrEmpty(currentValue.Value)) return true;
            return false;
        }

        private void SetMigrated()
        {
            KeyValueDbService.Update(new KeyValue("MigrateExistingDatabaseToOptimizedImages", "done"));
        }

        private void MigrateSingleEntry(Sequence currentSequence)
        {
            // Reloads the sequence by its identifier and works on the reloaded object rather than
            // on the entry from GetAll.
            var tempSequence = SequenceDbService.Get(currentSequence.SequenceIdentifier.Value);
            // The images must be handed to the images service before the list is cleared below. In
            // the other order they would be lost.
            SequenceImagesService.Update(tempSequence.SequenceIdentifier.Value, tempSequence.ProductImages);

            tempSequence.ProductImages = new List<string>();
            SequenceDbService.UpdateOrCreate(tempSequence, true);

        }

        private void TryToLogError(Exception exception)
        {
            // Any exception from writing the message is swallowed, so a logging failure cannot end
            // the loop in ExecuteEvenIfItWasExecutedBefore.
            try
            {
                MessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDbUpgradeFailure(exception));
            }
            catch { }
        }
    }
}
