/*
 * Represents a display values step, which carries no parameters: only its fixed StepType and an
 * error list that starts empty.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    using System.Collections.Generic;
    using Enums;

    public sealed class DisplayValues : IProgramStep
    {
        public DisplayValues()
        {
            this.StepType = StepType.DisplayValues;
            this.Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }
    }
}
