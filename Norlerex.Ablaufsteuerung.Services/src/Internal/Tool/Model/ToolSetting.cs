/*
 * Plain data holder for a torque adjustment and a calibrated range's lower and upper limits;
 * ToString prints all three as name-value pairs.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool.Model
{
    public class ToolSetting
    {
        public double TorqueAdjustment { get; set; }

        public double CalibratedRangeLowerLimit { get; set; }

        public double CalibratedRangeUpperLimit { get; set; }

        public override string ToString()
        {
            return
                $"TorqueAdjustment: {TorqueAdjustment}; CalibratedRangeLowerLimit: {CalibratedRangeLowerLimit}; CalibratedRangeUpperLimit: {CalibratedRangeUpperLimit}";
        }
    }
}
