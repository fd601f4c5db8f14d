/*
 * Selects the IConcreteSenderForSettings for a given HardwareType.
 */
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.Settings.Algorithms
{
    public interface IAlgorithmForSendingSettings
    {
        IConcreteSenderForSettings GetSenderFor(HardwareType hardwareType);
    }
}
