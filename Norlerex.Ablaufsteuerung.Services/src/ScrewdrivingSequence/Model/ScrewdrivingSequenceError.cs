/*
 * Pairs an error type from ScrewdrivingSequenceErrorTypes with a free-text description, and is
 * collected in the Errors lists of steps and of whole sequences.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class ScrewdrivingSequenceError
    {
        public ScrewdrivingSequenceErrorTypes Type { get; set; }

        public string Description { get; set; }
    }
}
