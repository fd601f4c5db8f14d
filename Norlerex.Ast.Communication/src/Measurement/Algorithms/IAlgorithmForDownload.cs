/*
 * Maps a HardwareType to the IConcreteDownloader for that hardware.
 */
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.Measurement.Algorithms
{
    public interface IAlgorithmForDownload
    {
        IConcreteDownloader GetDownloaderFor(HardwareType hardwareType);
    }
}
