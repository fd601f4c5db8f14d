/*
 * Per-hardware implementation of sequence deletion and backup upload, with the same signatures as
 * IScrewdrivingSequenceService and a bool result for each.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations
{
    public interface IConcreteSenderForSequences
    {
        Task<bool> DeleteAllSequencesAsync(string address, CancellationToken cancelToken);
        Task<bool> UploadBackup(string address, byte[] backupFileData, CancellationToken cancelToken);
    }
}
