/*
 * Holds the single setting of a hold-position step, a hold time in milliseconds, alongside the
 * StepType and Errors list that every IProgramStep model here carries.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class HoldPosition : IProgramStep
    {
        public HoldPosition()
        {
            // Fixed step type, since the property has no setter.
            StepType = StepType.HoldPosition;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        [Unit(UnitType.msec)]
        public int ProgParamPosHoldTime { get; set; }
    }
}
