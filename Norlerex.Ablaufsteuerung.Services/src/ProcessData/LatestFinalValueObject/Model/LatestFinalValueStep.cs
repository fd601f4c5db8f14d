/*
 * One step's result: number, torque and angle readings, and state.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValueStep
    {
        public int StepNumber { get; set; }

        public LatestFinalValueTorqueMeasurement Torque { get; set; }

        public LatestFinalValueAngleMeasurement Angle { get; set; }

        public LatestFinalValueResultState State { get; set; }

        /// <summary>
        /// Only step number and state are printed; the measurements are left out.
        /// </summary>
        public override string ToString()
        {
            return $"StepNumber: {StepNumber}; State: {State};";
        }
    }
}
