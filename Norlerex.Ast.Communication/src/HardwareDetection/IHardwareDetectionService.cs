/*
 * Contract that reports the HardwareType of the device at an address, asynchronously and with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.HardwareDetection
{
    public interface IHardwareDetectionService
    {
        Task<HardwareType> DetectHardwareTypeAsync( string address, CancellationToken cancellationToken);
    }
}
