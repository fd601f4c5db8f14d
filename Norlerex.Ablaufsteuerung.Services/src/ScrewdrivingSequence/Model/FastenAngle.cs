/*
 * Holds the parameters of a fasten angle step as plain data: a screw time limit, angle and torque
 * limits, a speed, an acceleration ramp and a ResultValueGeneration choice for the final value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    using System.Collections.Generic;
    using Enums;
    using Core.Internationalisation.Attributes;
    using Core.Internationalisation.Units;

    public sealed class FastenAngle : IProgramStep
    {
        public FastenAngle()
        {
            this.StepType = StepType.FastenAngle;
            // Errors starts as an empty list so callers can add to it straight away, though the
            // public setter can still replace it.
            this.Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.ScrewTime)]
        public int ProgParamMaxScrewTime { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamOffAngle { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMinAngle { get; set; }
        [Unit(UnitType.Angle)]
        public double ProgParamMaxAngle { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamMinTorque { get; set; }
        [Unit(UnitType.Torque)]
        public double ProgParamMaxTorque { get; set; }
        [Unit(UnitType.Speed)]
        public double ProgParamSpeed { get; set; }
        public ResultValueGeneration ProgParamFinalVal { get; set; }
        /// <summary>
        /// Unlike in ClampForceDetection, the acceleration ramp here is not nullable, so it is zero
        /// unless set.
        /// </summary>
        public double ProgParamAccRamp { get; set; }
    }
}
