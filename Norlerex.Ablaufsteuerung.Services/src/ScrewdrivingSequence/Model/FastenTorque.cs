/*
 * Holds the settings of a torque fastening step as a settable data object that implements
 * IProgramStep. It has a maximum screw time, off, switch, minimum and maximum torque, speed and
 * hold time. It also holds the angle supervision mode with its angle limits and an acceleration
 * ramp, with units attached through Unit attributes.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class FastenTorque : IProgramStep
    {
        public FastenTorque()
        {
            // The getter-only StepType is fixed here for the object's lifetime.
            StepType = StepType.FastenTorque;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamOffTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMinTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxTorque { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamHoldTime { get; set; }

        public AngleSupervisionActivation ProgParamAngleSupervision { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamSwitchTorque { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }

        /// <summary>
        /// A plain double with no Unit attribute, so an unset ramp reads as 0.
        /// </summary>
        public double ProgParamAccRamp { get; set; }
    }
}
