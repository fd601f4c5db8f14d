/*
 * Marks a ProcessData step in a sequence with no parameters of its own, only the fixed StepType
 * and an Errors list that starts empty.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class ProcessData : IProgramStep
    {
        public ProcessData()
        {
            StepType = StepType.ProcessData;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }
    }
}
