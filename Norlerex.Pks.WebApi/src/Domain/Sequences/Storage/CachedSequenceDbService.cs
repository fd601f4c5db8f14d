/*
 * Wraps SequenceDbService and keeps the one full Sequence most recently read through Get or
 * GetBySequenceNumber, so repeated reads of that sequence skip the database and the
 * deserialization. The kept copy lives in a static field, so every instance shares it.
 * UpdateOrCreate always drops it, and Delete drops it only when it holds the deleted id. Listing,
 * reduced reads and the existence and duplicate checks pass straight through.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Sequences.Model;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Storage
{
    public class CachedSequenceDbService : ISequenceDbService
    {
        private readonly SequenceDbService DefaultSequenceDbService;
        /// <summary>
        /// Holds at most one sequence, and a cache hit returns this very object rather than a new
        /// one.
        /// </summary>
        public static Sequence CachedSequence = null;

        public CachedSequenceDbService(SequenceDbService defaultSequenceDbService)
        {
            DefaultSequenceDbService = defaultSequenceDbService;
        }

        public List<Sequence> GetAll()
        {
            return DefaultSequenceDbService.GetAll();
        }

        public Sequence Get(int sequenceId)
        {
            // With an empty cache the null-conditional yields null, which never equals an int, so
            // the database is asked.
            if (CachedSequence?.SequenceIdentifier == sequenceId)
                return CachedSequence;

            Sequence sequence = DefaultSequenceDbService.Get(sequenceId);
            // A lookup that finds nothing leaves the previous entry in place.
            if (sequence != null)
                CachedSequence = sequence;

            return sequence;
        }

        public Sequence GetReduced(int sequenceId)
        {
            return DefaultSequenceDbService.GetReduced(sequenceId);
        }

        public Sequence GetBySequenceNumber(int number)
        {
            // Matches on number, so a sequence cached by id also answers a later lookup of its
            // number.
            if (CachedSequence?.SequenceNumber == number)
                return CachedSequence;

            Sequence sequence = DefaultSequenceDbService.GetBySequenceNumber(number);
            if (sequence != null)
                CachedSequence = sequence;

            return sequence;
        }

        public void UpdateOrCreate(Sequence sequence, bool doNotUpdateImages = false)
        {
            // Cleared before writing, whether the call ends up updating or inserting.
            CachedSequence = null;
            DefaultSequenceDbService.UpdateOrCreate(sequence, doNotUpdateImages);
        }

        public void Delete(int sequenceId)
        {
            if (CachedSequence?.SequenceIdentifier == sequenceId)
                CachedSequence = null;

            DefaultSequenceDbService.Delete(sequenceId);
        }

        public bool HasAnyDuplicateForSequenceNumber(int? sequenceId, int? sequenceNumber)
        {
            return DefaultSequenceDbService.HasAnyDuplicateForSequenceNumber(sequenceId, sequenceNumber);
        }

        public bool DoesIdExists(int? sequenceId)
        {
            return DefaultSequenceDbService.DoesIdExists(sequenceId);
        }
    }
}
