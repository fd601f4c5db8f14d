/*
 * Chooses which hardware monitor to show from the stored sequence setting. Each call reads the
 * current OperatingMode and returns the PLC monitor's sections for ExternalController, the AST
 * monitor's sections for SequenceController, and an empty list for any other mode.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;

namespace Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic
{
    public class HardwareMonitorCollection
    {
        private readonly ISequenceSettingsServiceDb SequenceSettingsServiceDb;
        private readonly AstHardwareMonitor AstHardwareMonitor;
        private readonly PlcHardwareMonitor PlcHardwareMonitor;

        public HardwareMonitorCollection(ISequenceSettingsServiceDb sequenceSettingsServiceDb, AstHardwareMonitor astHardwareMonitor, PlcHardwareMonitor plcHardwareMonitor)
        {
            SequenceSettingsServiceDb = sequenceSettingsServiceDb;
            AstHardwareMonitor = astHardwareMonitor;
            PlcHardwareMonitor = plcHardwareMonitor;
        }

        /// <summary>
        /// The setting is read on every call, so a change of mode takes effect with the next
        /// request. Nothing here is awaited, so the returned task is already complete.
        /// </summary>
        public virtual async Task<List<HardwareMonitorSection>> GetAllItems()
        {
            SequenceSettingsDb currentSetting = SequenceSettingsServiceDb.GetSequenceSetting();

            if (currentSetting.OperatingMode == OperatingMode.ExternalController)
            {
                return PlcHardwareMonitor.GetAllItems();
            }
            
            if (currentSetting.OperatingMode == OperatingMode.SequenceController)
            {
                return AstHardwareMonitor.GetAllItems();
            }
            
            return new List<HardwareMonitorSection>();
        }
    }
}
