/*
 * Declares create, read, update and delete operations for sequences keyed by integer id. The copy
 * call and the update-or-create call return the resulting id, which a caller can pass to
 * InsertImage together with an image string and an index.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.Services.Hardware.Sequences
{
    public interface ISequenceService
    {
        Task<List<Sequence>> GetAll();
        Task<Sequence> Get(int sequenceId);
        Task<int> CopyAndReturnNewId(int sequenceIdToCopy);
        Task<int> UpdateOrCreateAndReturnsNewId(Sequence sequence);
        Task Delete(int sequenceId);
        Task<WorldPosition> GetLastKnownPosition();
        Task InsertImage(int createdOrUpdatedId, string currentImage, int index);
    }
}
