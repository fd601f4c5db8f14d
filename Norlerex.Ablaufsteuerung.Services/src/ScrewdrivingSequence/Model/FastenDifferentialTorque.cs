/*
 * Holds the parameters of a differential torque fastening step as plain data, tagging each torque,
 * speed, angle and time value with its unit type.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    using System.Collections.Generic;
    using Enums;
    using Core.Internationalisation.Attributes;
    using Core.Internationalisation.Units;

    public sealed class FastenDifferentialTorque : IProgramStep
    {
        public FastenDifferentialTorque()
        {
            // StepType is read-only and set here, so the step kind of an instance cannot change
            // after construction.
            this.StepType = StepType.FastenDifferentialTorque;
            this.Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.ScrewTime)]
        public int ProgParamMaxScrewTime { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamDiffTorque { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamMinDiffTorque { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamMaxDiffTorque { get; set; }
        [Unit(UnitType.Speed)]
        public double ProgParamSpeed1 { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamStartTorqueSpeed2 { get; set; }
        [Unit(UnitType.Speed)]
        public double ProgParamSpeed2 { get; set; }
        /// <summary>
        /// Hold time uses the same ScrewTime unit as the maximum screw time and, like it, is stored
        /// as an int.
        /// </summary>
        [Unit(UnitType.ScrewTime)]
        public int ProgParamHoldTime { get; set; }
        /// <summary>
        /// The enum-typed parameters (angle supervision, final value, speed reduction) carry no
        /// Unit attribute.
        /// </summary>
        public AngleSupervisionActivation ProgParamAngleSupervision { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamSwitchTorque { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }
        public FinalValueDifferentialTorque ProgParamFinalVal2 { get; set; }
        /// <summary>
        /// Only the acceleration ramp is nullable in this step; every other parameter defaults to
        /// zero or to its enum's default.
        /// </summary>
        public double? ProgParamAccRamp { get; set; }
        public InActiveActive ProgParamSpeedReduction { get; set; }
    }
}
