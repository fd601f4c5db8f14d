/*
 * Represents a ResetOutPort step whose only parameter is an output port number, plus the fixed
 * StepType and an Errors list that starts empty.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class ResetOutPort : IProgramStep
    {
        public ResetOutPort()
        {
            StepType = StepType.ResetOutPort;
            Errors = new List<ScrewdrivingSequenceError>();
        }

        public StepType StepType { get; }

        public List<ScrewdrivingSequenceError> Errors { get; set; }

        public int ProgParamOutPort { get; set; }
    }
}
