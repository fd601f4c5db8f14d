/*
 * Runs sequence operations on a device. It first probes the hardware type at the given address,
 * then hands the call to the sender that AlgorithmForSequences picks for that type. Both public
 * operations go through GetSender, so every call probes the device again. Nothing is cached
 * between calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence
{
  public class AstScrewdrivingSequenceService : IScrewdrivingSequenceService
  {
    private readonly IAlgorithmForSequences AlgorithmForSequences;
    private readonly IHardwareDetectionService HardwareDetectionService;

    public AstScrewdrivingSequenceService(IHardwareDetectionService hardwareDetectionService, IAlgorithmForSequences algorithmForSequences)
    {
      HardwareDetectionService = hardwareDetectionService;
      AlgorithmForSequences = algorithmForSequences;
    }

    public async Task<bool> DeleteAllSequences(string address, CancellationToken cancelToken)
    {
      var concreteSenderForSequences = await GetSender(address, cancelToken);
      return await concreteSenderForSequences.DeleteAllSequencesAsync(address, cancelToken);
    }

    public async Task<bool> UploadBackup(string address, Byte[] backupFileData, CancellationToken cancelToken)
    {
      var concreteSenderForSequences = await GetSender(address, cancelToken);
      return await concreteSenderForSequences.UploadBackup(address, backupFileData, cancelToken);
    }

    /// <summary>
    /// The lookup runs only after detection completes. An unrecognised type still yields a sender,
    /// because the lookup falls back to a default sender that answers false.
    /// </summary>
    private async Task<IConcreteSenderForSequences> GetSender(string address, CancellationToken cancelToken)
    {
      var hardwareType = await HardwareDetectionService.DetectHardwareTypeAsync(address, cancelToken);
      return AlgorithmForSequences.GetSenderFor(hardwareType);
    }
  }
}
