/*
 * Declares five parameterless asynchronous commands that set or clear LED states on the device.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.LedsOnDevice
{
    public interface ILedsOnDeviceService
    {
        Task SetReady();
        Task RemoveReady();
        Task SetIo();
        Task SetNio();
        Task RemoveIoAndNio();
    }
}
