/*
 * Contract for deleting all screwdriving sequences at an address and uploading a backup given as
 * bytes; each operation reports success as a bool.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence
{
    public interface IScrewdrivingSequenceService
    {
        Task<bool> DeleteAllSequences(string address, CancellationToken cancelToken);
        Task<bool> UploadBackup(string address, byte[] backupFileData, CancellationToken cancelToken);
    }
}
