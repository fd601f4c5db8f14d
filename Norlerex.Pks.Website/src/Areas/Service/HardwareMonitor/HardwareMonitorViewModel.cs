/*
 * Carries the monitor sections and the output-switching flag to the Index view; the section list
 * starts empty and can be filled but not replaced.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;

namespace Norlerex.Pks.Website.Areas.Service.HardwareMonitor 
{
    public sealed class HardwareMonitorViewModel
    {
        public HardwareMonitorViewModel() {
            HardwareMonitorSections = new List<HardwareMonitorSection>();
        }

        public List<HardwareMonitorSection> HardwareMonitorSections { get; }
        public bool HardwareTestActivated { get; set; }
    }

}
