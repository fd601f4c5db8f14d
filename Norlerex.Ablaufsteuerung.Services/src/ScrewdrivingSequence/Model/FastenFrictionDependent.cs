/*
 * Holds the settings of one fastening step as a settable data object that implements IProgramStep.
 * It groups two speeds with their start torque and angle values, friction torque and friction
 * value limits over an angle range, and differential torque limits. It also holds the angle
 * supervision mode with its limits, a hold time and an optional ramp. Numeric fields carry Unit
 * attributes, and the constructor fixes the step type.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class FastenFrictionDependent : IProgramStep
    {
        public FastenFrictionDependent()
        {
            // Read-only StepType is set only here, so it cannot drift from the concrete class.
            StepType = StepType.FastenFrictionDependent;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

        /// <summary>
        /// Tagged with the torque unit Nm, like the other start-torque values.
        /// </summary>
        [Unit(UnitType.NM)]
        public double ProgParamStartTorqueAngle { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamStartAngle { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed1 { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamAngleRange { get; set; }

        public FrictionValue ProgParamFinalFrict { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMinFrictTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxFrictTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMinFrictVal { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxFrictVal { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamStartTorqueSpeed2 { get; set; }

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed2 { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamDiffTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMinDiffTorque { get; set; }

        [Unit(UnitType.NM)]
        public double ProgParamMaxDiffTorque { get; set; }

        public AngleSupervisionActivation ProgParamAngleSupervision { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }

        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamHoldTime { get; set; }

        public FinalValueDifferentialTorque ProgParamFinalVal2 { get; set; }

        /// <summary>
        /// Nullable, unlike the plain double ramp in FastenTorque, so an unset ramp stays null
        /// rather than reading as zero.
        /// </summary>
        public double? ProgParamAccRamp { get; set; }
    }
}
