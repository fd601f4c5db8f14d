/*
 * Marks a SaveValues step with no parameters of its own; like every step model here, it fixes
 * StepType in the constructor and starts Errors empty.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class SaveValues : IProgramStep
    {
        public SaveValues()
        {
            StepType = StepType.SaveValues;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }
    }
}
