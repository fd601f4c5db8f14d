/*
 * Selects the IConcreteDownloaderForSystemInformation implementation that matches a given
 * HardwareType.
 */
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms
{
    public interface IAlgorithmForDownloadSystemInformation
    {
        IConcreteDownloaderForSystemInformation GetDownloaderFor(HardwareType hardwareType);
    }
}
