/*
 * Holds the settings of an angle-based loosening step as a settable data object that implements
 * IProgramStep. It has a maximum screw time, an off angle, angle and torque limits, a speed, a
 * result value generation mode and an acceleration ramp, with units attached through Unit
 * attributes.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class LoosenAngle : IProgramStep
    {
        public LoosenAngle()
        {
            // StepType is fixed here, while Errors below starts empty and may still be replaced
            // through its setter.
            StepType = StepType.LoosenAngle;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamOffAngle { get; set; }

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

        /// <summary>
        /// Non-nullable, so an unset ramp reads as 0.
        /// </summary>
        public double ProgParamAccRamp { get; set; }
    }
}
