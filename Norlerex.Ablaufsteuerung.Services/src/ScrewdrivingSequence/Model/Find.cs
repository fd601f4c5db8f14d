/*
 * Holds the settings of a Find program step as a settable data object that implements
 * IProgramStep. It has a maximum screw time, an off angle, an off torque, a maximum torque, a
 * speed, a result value generation mode and an optional acceleration ramp, with units attached
 * through Unit attributes.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class Find : IProgramStep
    {
        public Find()
        {
            StepType = StepType.Find;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamOffAngle { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamOffTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxTorque { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed { get; set; }

        public ResultValueGeneration ProgParamFinalVal { get; set; }

        /// <summary>
        /// Nullable, so null marks a ramp left unset rather than set to zero.
        /// </summary>
        public double? ProgParamAccRamp { get; set; }
    }
}
