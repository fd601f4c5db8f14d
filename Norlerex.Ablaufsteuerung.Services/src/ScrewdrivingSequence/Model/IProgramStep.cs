/*
 * Contract for a sequence step: a read-only StepType and a settable list of
 * ScrewdrivingSequenceError entries.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Newtonsoft.Json;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public interface IProgramStep
    {
        StepType StepType { get; }

        List<ScrewdrivingSequenceError> Errors { get; set; }
    }
}
