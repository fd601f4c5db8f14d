/*
 * Fallback sender for hardware without a dedicated implementation. Both operations complete at
 * once with false and ignore their arguments.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations.Default
{
  internal class DefaultScrewdrivingSequenceAlgoritm : IConcreteSenderForSequences
  {
    public Task<bool> DeleteAllSequencesAsync(String address, CancellationToken cancelToken) => Task.FromResult(false);

    public Task<bool> UploadBackup(string address, Byte[] backupFileData, CancellationToken cancelToken) => Task.FromResult(false);

  }

}
