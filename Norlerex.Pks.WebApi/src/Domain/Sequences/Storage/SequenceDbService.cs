/*
 * Reads and writes sequences in the Sequences table through IDataAccess with SQL text. It keeps
 * images, barcodes and the change event hub in step with those writes. Full reads go through
 * SequenceDb to turn the stored bytes back into a Sequence, while GetAll and GetReduced read only
 * the plain columns. UpdateOrCreate updates or inserts, then hands images to
 * ISequenceImagesService and raises an Edit or Create event. Delete removes images and barcodes
 * before the row and raises a Delete event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;
using Norlerex.Pks.WebApi.Domain.SequencesDbImages;
using Norlerex.Pks.WebApi.EventHub.DomainEvents;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Storage
{
    public sealed class SequenceDbService : ISequenceDbService
    {
        private readonly IBarcodeDbService BarCodeService;
        private readonly SequenceChangedEventHub EventHub;
        private readonly IDataAccess DataAccess;
        private readonly ISequenceImagesService SequenceImagesService;

        public SequenceDbService(IBarcodeDbService barCodeService, SequenceChangedEventHub eventHub, IDataAccess dataAccess, ISequenceImagesService sequenceImagesService)
        {
            BarCodeService = barCodeService;
            EventHub = eventHub;
            DataAccess = dataAccess;
            SequenceImagesService = sequenceImagesService;
        }

        public List<Sequence> GetAll()
        {
            // Only plain columns are selected, so the returned sequences carry nothing from the
            // stored bytes, such as steps. The newest identifiers come first.
            return DataAccess.ToList<Sequence>("Select ProductName,SequenceIdentifier, SequenceNumber,SequenceIsValidForOperationMode from Sequences order by SequenceIdentifier DESC");
        }

        public Sequence GetBySequenceNumber(int number)
        {
            // LIMIT 1 means the first matching row wins when several rows share a number.
            SequenceDb sequenceDb = DataAccess.FirstOrDefault<SequenceDb>("Select * from Sequences where SequenceNumber = @number LIMIT 1", new
            {
                number
            });
            if (sequenceDb == null)
                return null;

            return sequenceDb.ToViewModel();
        }

        public Sequence Get(int sequenceId)
        {
            SequenceDb sequenceDb = DataAccess.FirstOrDefault<SequenceDb>("Select * from Sequences where SequenceIdentifier = @sequenceId LIMIT 1", new
            {
                sequenceId
            });
            if (sequenceDb == null)
                return null;

            return sequenceDb.ToViewModel();
        }

        public Sequence GetReduced(int sequenceId)
        {
            // Uses the same column subset as GetAll and is mapped straight to Sequence without
            // going through SequenceDb.
            string sqlStatement = @"Select ProductName,SequenceIdentifier, SequenceNumber,SequenceIsValidForOperationMode from Sequences where SequenceIdentifier = @sequenceId LIMIT 1";
            return DataAccess.FirstOrDefault<Sequence>(sqlStatement, new
            {
                sequenceId
            });
        }

        public void UpdateOrCreate(Sequence sequence, bool doNotUpdateImages = false)
        {
            // Images are detached before serializing, so they are not part of the stored bytes and
            // go to the images service separately below.
            List<string> temporaryImages = sequence.ProductImages;
            // The caller's Sequence keeps this empty list after the call, and ToDatabase also
            // empties its steps.
            sequence.ProductImages = new List<string>();
            var sequenceDb = SequenceDb.ToDatabase(sequence);

            // Updating needs an identifier other than zero; anything else ends up in the insert
            // branch and creates a new row.
            if (sequence.SequenceIdentifier != null && sequence.SequenceIdentifier != 0)
            {
                // No check follows on how many rows changed, so the image update and the Edit
                // event run either way.
                DataAccess.Execute(@"UPDATE Sequences SET SequenceNumber =@SequenceNumber, ProductName = @ProductName, SequenceIsValidForOperationMode = @SequenceIsValidForOperationMode, SequenceObjectAsJon = @SequenceObjectAsJon where SequenceIdentifier =@SequenceIdentifier", new
                {
                    sequenceDb.SequenceNumber,
                    sequenceDb.ProductName,
                    sequenceDb.SequenceIsValidForOperationMode,
                    sequenceDb.SequenceObjectAsJon,
                    sequence.SequenceIdentifier
                });

                // When doNotUpdateImages is true, images held by the images service are left
                // untouched and the detached list is dropped.
                if (!doNotUpdateImages)
                    SequenceImagesService.Update(sequence.SequenceIdentifier.Value, temporaryImages);

                // A sequence without a number is reported as 0 in the Edit event.
                EventHub.HandleEvent(new SequenceChangedEventHub.ChangedItem(SequenceChangedEventHub.ChangedItem.ActionType.Edit, sequence.SequenceIdentifier.Value, sequence.SequenceNumber ?? 0, sequence.ProductName));
            }
            else
            {
                // The insert and SQLite's last_insert_rowid() run as one command, so the new row's
                // identifier comes back in the same call.
                int sequenceId = DataAccess.FirstOrDefault<int>("INSERT INTO Sequences (SequenceNumber, ProductName,SequenceIsValidForOperationMode, SequenceObjectAsJon) VALUES(@SequenceNumber, @ProductName, @SequenceIsValidForOperationMode, @SequenceObjectAsJon);select last_insert_rowid();", new
                {
                    sequenceDb.SequenceNumber,
                    sequenceDb.ProductName,
                    sequenceDb.SequenceIsValidForOperationMode,
                    sequenceDb.SequenceObjectAsJon
                });
                // Written back so the caller sees the created row; an insert that gets row 42
                // leaves sequence.SequenceIdentifier at 42.
                sequence.SequenceIdentifier = sequenceId;
                sequence.SequenceNumber = sequenceDb.SequenceNumber;

                // Images are keyed by the new identifier, so they can only be saved after the
                // insert.
                if (!doNotUpdateImages)
                    SequenceImagesService.Update(sequence.SequenceIdentifier.Value, temporaryImages);

                // Applies the same null-to-0 rule for the event as the Edit branch.
                int sequenceNumber = 0;
                if (sequence.SequenceNumber != null)
                    sequenceNumber = sequence.SequenceNumber.Value;

                EventHub.HandleEvent(new SequenceChangedEventHub.ChangedItem(SequenceChangedEventHub.ChangedItem.ActionType.Create, sequence.SequenceIdentifier.Value, sequenceNumber, sequence.ProductName));
            }
        }

        public void Delete(int sequenceId)
        {
            // Images and barcodes tied to the id are removed first, while the row still exists.
            SequenceImagesService.RemoveAllImages(sequenceId);
            BarCodeService.DeleteAllWithSequenceId(sequenceId);
            // The number is read before the row is deleted, because afterwards it could not be
            // looked up for the event.
            int? sequenceNumber = DataAccess.FirstOrDefault<int?>("Select SequenceNumber from Sequences where SequenceIdentifier = @sequenceId", new
            {
                sequenceId
            });

            DataAccess.Execute("Delete from Sequences where SequenceIdentifier = @sequenceId", new
            {
                sequenceId
            });

            // A sequence saved without a number is reported as number 0 in the Delete event.
            EventHub.HandleEvent(new SequenceChangedEventHub.ChangedItem(SequenceChangedEventHub.ChangedItem.ActionType.Delete, sequenceId, sequenceNumber ?? 0, String.Empty));
        }

        public bool HasAnyDuplicateForSequenceNumber(int? sequenceId, int? sequenceNumber)
        {
            // A sequence without a number never counts as a duplicate, whatever other rows hold.
            if (!sequenceNumber.HasValue)
                return false;

            // With an id, the sequence's own row is excluded. Re-saving sequence 5 with number 12
            // counts only other rows, so if row 7 also has 12 the count is 1 and the result is
            // true.
            string sqlStatementWithoutSequeceId = @"Select COUNT(*) from Sequences where SequenceIdentifier != @sequenceId and SequenceNumber = @sequenceNumber";
            // Without an id, every row with the number counts.
            if (!sequenceId.HasValue)
            {
                sqlStatementWithoutSequeceId = @"Select COUNT(*) from Sequences where  SequenceNumber = @sequenceNumber";
            }

            int sequenceCount = DataAccess.FirstOrDefault<int>(sqlStatementWithoutSequeceId, new
            {
                sequenceId,
                sequenceNumber
            });

            // Any count above zero means a duplicate.
            return sequenceCount != 0;
        }

        public bool DoesIdExists(int? sequenceId)
        {
            return DataAccess.FirstOrDefault<bool>("Select * from Sequences where SequenceIdentifier = @sequenceId", new
            {
                sequenceId
            });
        }
    }
}
