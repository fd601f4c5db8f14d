/*
 * Marks a Print step in a sequence, carrying no parameters beyond the fixed StepType and an Errors
 * list that starts empty.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class Print : IProgramStep
    {
        public Print()
        {
            StepType = StepType.Print;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }
    }
}
