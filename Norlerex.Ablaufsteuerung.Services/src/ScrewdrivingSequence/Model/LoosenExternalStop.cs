/*
 * Holds the settings of a loosening step as a settable data object that implements IProgramStep,
 * with fields that match FastenExternalStop one for one. These are time, angle and torque limits,
 * speed, result value mode, ramp, trigger type, trigger signal and threshold. Apart from the class
 * itself, the fixed StepType value is what tells the two apart.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class LoosenExternalStop : IProgramStep
    {
        public LoosenExternalStop()
        {
            StepType = StepType.LoosenExternalStop;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMinTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxTorque { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed { get; set; }

        public ResultValueGeneration ProgParamFinalVal { get; set; }

        public double ProgParamAccRamp { get; set; }

        public TriggerType ProgParamTriggerType { get; set; }

        public TriggerSignal ProgParamTriggerSignal { get; set; }

        /// <summary>
        /// No Unit attribute is attached, so the threshold carries no unit of its own.
        /// </summary>
        public double ProgParamThresholdValue { get; set; }
    }
}
