/*
 * Torque reading: unit as the TorqueUnit enum from general settings, value and target range.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValueTorqueMeasurement
    {
        public TorqueUnit Unit { get; set; }

        public double Value { get; set; }

        public LatestFinalValueTargetRange Target { get; set; }

        /// <summary>
        /// Target is left out; Unit prints as its enum name.
        /// </summary>
        public override string ToString()
        {
            return $"Unit: {Unit}; Value: {Value};";
        }
    }
}
