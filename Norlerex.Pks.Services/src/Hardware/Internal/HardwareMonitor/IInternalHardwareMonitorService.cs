/*
 * Declares toggling one output selected by its integer id.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.HardwareMonitor
{
    public interface IInternalHardwareMonitorService
    {
        Task ToggleOutput(int id);
    }
}
