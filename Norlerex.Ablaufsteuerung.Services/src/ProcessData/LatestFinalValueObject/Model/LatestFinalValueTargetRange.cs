/*
 * Target value with lower and upper bounds, shared by torque and angle readings.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValueTargetRange
    {
        /// <summary>
        /// No check keeps Target between Lower and Upper.
        /// </summary>
        public double Target { get; set; }

        public double Lower { get; set; }

        public double Upper { get; set; }

        public override string ToString()
        {
            return $"Target: {Target}; Lower: {Lower}; Upper: {Upper};";
        }
    }
}
