/*
 * Holds the settings of an extended torque fastening step as a settable data object that
 * implements IProgramStep. Its fields match FastenTorque, except that Speed becomes Speed1 and the
 * ramp is nullable. It adds a second speed with its start torque and a speed-reduction switch, and
 * units are attached through Unit attributes.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class FastenTorqueExtended : IProgramStep
    {
        public FastenTorqueExtended()
        {
            // StepType is assigned once here and has no setter.
            StepType = StepType.FastenTorqueExtended;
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
        public double ProgParamSpeed1 { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamStartTorqueSpeed2 { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed2 { get; set; }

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
        /// Nullable here, whereas FastenTorque uses a plain double, so code copying between the two
        /// has to handle null.
        /// </summary>
        public double? ProgParamAccRamp { get; set; }

        public InActiveActive ProgParamSpeedReduction { get; set; }
    }
}
