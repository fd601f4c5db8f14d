/*
 * Holds the settings of one screwdriving program step as a settable data object that implements
 * IProgramStep. Besides time, angle, torque and speed limits, it has a trigger type, a trigger
 * signal and a threshold value. Numeric limits carry Unit attributes that name their unit, while
 * the ramp, threshold and enum values carry none.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class FastenExternalStop : IProgramStep
    {
        public FastenExternalStop()
        {
            // StepType has no setter, so this value stays fixed for the object's lifetime and
            // always names this class.
            StepType = StepType.FastenExternalStop;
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

        public double ProgParamThresholdValue { get; set; }
    }
}
