/*
 * Maps hardware types to sequence senders, and Ast40 is the only mapped type. Any other type gets
 * a default sender whose operations report false without contacting the device.
 */
using System.Collections.Generic;
using Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations.Ast40;
using Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations.Default;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations
{
  public class AlgorithmForSequences : IAlgorithmForSequences
  {
    public IConcreteSenderForSequences GetSenderFor(HardwareType hardwareType)
    {
      IConcreteSenderForSequences value;
      if (!Dictionary.TryGetValue(hardwareType, out value))
        return DefaultDownloadService;

      return value;
    }

    private readonly IConcreteSenderForSequences DefaultDownloadService = new DefaultScrewdrivingSequenceAlgoritm();

    /// <summary>
    /// The map is static, so the single Ast40 sender and its download and HTTP helpers are built
    /// once and shared by every instance. The default sender above is created per instance.
    /// </summary>
    private static readonly Dictionary<HardwareType, IConcreteSenderForSequences> Dictionary = new Dictionary<HardwareType, IConcreteSenderForSequences>
      {
        {HardwareType.Ast40, new Ast40ScrewdrivingSequenceAlgoritm(new DefaultDownloadService(), new DefaultHttpClient())}
      };

  }

}
