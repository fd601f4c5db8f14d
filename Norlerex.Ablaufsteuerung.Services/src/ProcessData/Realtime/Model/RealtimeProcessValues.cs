/*
 * Values of one step in a realtime cycle: torque in base units and as text, angle, step time and
 * step status.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime.Model
{
    public sealed class RealtimeProcessValues
    {
        public int StepNumber { get; set; }

        public decimal TorqueInBaseUnits { get; set; }

        public string TorqueHumanReadable { get; set; }

        public decimal Angle { get; set; }

        public decimal ProcessTimeInMillisecondsForStep { get; set; }

        public ScrewDrivingCycleState StepStatus { get; set; }
    }
}
