/*
 * Selects the IConcreteSenderForSequences that handles a given HardwareType.
 */
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations
{
    public interface IAlgorithmForSequences
    {
        IConcreteSenderForSequences GetSenderFor(HardwareType hardwareType);
    }
}
