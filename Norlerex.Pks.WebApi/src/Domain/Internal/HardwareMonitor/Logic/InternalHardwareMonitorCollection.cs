/*
 * Routes an output toggle to the hardware monitor that matches the current operating mode in the
 * sequence settings. The external-controller mode goes to the PLC monitor, and the
 * sequence-controller mode goes to the AST monitor.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;

namespace Norlerex.Pks.WebApi.Domain.Internal.HardwareMonitor.Logic;

public class InternalHardwareMonitorCollection
{
    private readonly ISequenceSettingsServiceDb SequenceSettingsServiceDb;
    private readonly AstHardwareMonitor AstHardwareMonitor;
    private readonly PlcHardwareMonitor PlcHardwareMonitor;

    public InternalHardwareMonitorCollection(ISequenceSettingsServiceDb sequenceSettingsServiceDb,
        AstHardwareMonitor astHardwareMonitor,
        PlcHardwareMonitor plcHardwareMonitor)
    {
        SequenceSettingsServiceDb = sequenceSettingsServiceDb;
        AstHardwareMonitor = astHardwareMonitor;
        PlcHardwareMonitor = plcHardwareMonitor;
    }

    /// <summary>
    /// The operating mode is read on each call, so a mode change takes effect on the next toggle.
    /// In any other mode nothing is toggled. The method awaits nothing, so it runs synchronously,
    /// and an exception is carried in the returned task.
    /// </summary>
    public virtual async Task ToggleOutput(int id)
    {
        var currentSetting = SequenceSettingsServiceDb.GetSequenceSetting();
        if (currentSetting.OperatingMode == OperatingMode.ExternalController)
        {
            PlcHardwareMonitor.ToggleOutput(id);
        }

        if (currentSetting.OperatingMode == OperatingMode.SequenceController)
        {
            AstHardwareMonitor.ToggleOutput(id);
        }
    }
}
