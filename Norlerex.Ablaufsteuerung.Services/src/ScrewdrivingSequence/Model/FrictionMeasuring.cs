/*
 * Holds the settings of a friction measuring step as a settable data object that implements
 * IProgramStep. It has a maximum screw time, an angle range and a friction value selection, plus
 * minimum and maximum friction torque and friction value. It also holds a speed and an optional
 * acceleration ramp, and its friction fields have the same names and types as those in
 * FastenFrictionDependent.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class FrictionMeasuring : IProgramStep
    {
        public FrictionMeasuring()
        {
            // StepType is set once here and cannot be changed later.
            StepType = StepType.FrictionMeasuring;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamMaxScrewTime { get; set; }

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

        [Unit(UnitType.rpm)]
        public double ProgParamSpeed { get; set; }

        public double? ProgParamAccRamp { get; set; }
    }
}
