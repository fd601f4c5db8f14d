/*
 * Plain data holder for a tool's type plate: three text identifiers, torque values and calibrated
 * range as doubles, and speed, hold-time and cycle-count figures as integers. It has no logic;
 * ToolTypePlateDataService returns it as read through the gateway.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ToolTypePlateData.Model
{
    public class ToolTypePlateData
    {
        public string ScrewdriverType { get; set; }

        public string SerialNumber { get; set; }

        public string SoftwareVersion { get; set; }

        public double TorqueAdjustment { get; set; }

        public double MinimumTorque { get; set; }

        public double MaximumTorque { get; set; }

        public double CalibratedRangeLowerLimit { get; set; }

        public double CalibratedRangeUpperLimit { get; set; }

        public int MinimumSpeed { get; set; }

        public int MaximumSpeed { get; set; }

        public int MaximumTorqueHoldTime { get; set; }

        public int MaximumPositionHoldTime { get; set; }

        public int NumberOfCycles { get; set; }
    }
}
