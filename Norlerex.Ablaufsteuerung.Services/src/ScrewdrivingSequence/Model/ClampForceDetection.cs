/*
 * Holds the parameters of one clamp force detection step of a screwdriving sequence as a plain
 * data object with no logic. Like the other IProgramStep models, it fixes its StepType in the
 * constructor and carries a list of ScrewdrivingSequenceError entries. The Unit attributes mark
 * which values carry a screw time, torque, speed or angle unit.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    using System.Collections.Generic;
    using Enums;
    using Core.Internationalisation.Attributes;
    using Core.Internationalisation.Units;

    public sealed class ClampForceDetection : IProgramStep
    {
        public ClampForceDetection()
        {
            this.StepType = StepType.ClampForceDetection;
            this.Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.ScrewTime)]
        public int ProgParamMaxScrewTime { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamMaxTorque { get; set; }
        /// <summary>
        /// The four nullable parameters in this step can be left without a value, whereas the plain
        /// double and int ones default to zero.
        /// </summary>
        [Unit(UnitType.Speed)]
        public double? ProgParamSpeed1 { get; set; }
        [Unit(UnitType.Angle)]
        public double? ProgParamStartAngle { get; set; }
        [Unit(UnitType.Speed)]
        public double? ProgParamSpeed2 { get; set; }
        public double ProgParamHeadReference { get; set; }
        public double ProgParamHeadTrendChannel { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamHeadTorqueMin { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamHeadTorqueMax { get; set; }
        public FinalValueHeadDetection ProgParamFinalVal { get; set; }
        public double? ProgParamAccRamp { get; set; }
        public double ProgParamHeadTorqueReference { get; set; }
        public double ProgParamWorkingRange { get; set; }
    }
}
