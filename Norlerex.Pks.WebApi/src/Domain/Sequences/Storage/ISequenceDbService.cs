/*
 * Declares sequence storage: get all, get by id, reduced get, or get by sequence number, plus
 * create-or-update with an option to leave images untouched and delete. Two checks accept nullable
 * values, one for a duplicate sequence number and one for an existing id.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Sequences.Model;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Storage
{
    public interface ISequenceDbService
    {
        List<Sequence> GetAll();
        Sequence Get(int sequenceId);
        Sequence GetReduced(int sequenceId);
        Sequence GetBySequenceNumber(int number);
        void UpdateOrCreate(Sequence sequence, bool doNotUpdateImages = false);
        void Delete(int sequenceId);
        bool HasAnyDuplicateForSequenceNumber(int? sequenceId, int? sequenceNumber);
        bool DoesIdExists(int? sequenceId);
    }
}
