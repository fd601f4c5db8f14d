/*
 * Holds one torque adjustment value and formats it as labelled text ending in a semicolon.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool.Model
{
    public class ToolSettings
    {
        public double TorqueAdjustment { get; set; }

        public override string ToString()
        {
            return string.Format("TorqueAdjustment: {0};", TorqueAdjustment);
        }
    }
}
