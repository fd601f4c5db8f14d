/*
 * Declares one call that returns hardware monitor data grouped into HardwareMonitorSection
 * entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;

namespace Norlerex.Pks.Services.Hardware.Service.HardwareMonitor
{
    public interface IHardwareMonitorService
    {
        Task<List<HardwareMonitorSection>> Get();
    }
}
