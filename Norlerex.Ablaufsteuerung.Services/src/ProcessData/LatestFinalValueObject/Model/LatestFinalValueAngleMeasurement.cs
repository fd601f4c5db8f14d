/*
 * Angle reading: unit as free text, value and target range.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValueAngleMeasurement
    {
        public string Unit { get; set; }

        public double Value { get; set; }

        public LatestFinalValueTargetRange Target { get; set; }

        /// <summary>
        /// Target is left out of the text.
        /// </summary>
        public override string ToString()
        {
            return $"Unit: {Unit}; Value: {Value};";
        }
    }
}
