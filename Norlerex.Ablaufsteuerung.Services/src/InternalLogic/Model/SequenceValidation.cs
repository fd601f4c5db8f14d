/*
 * Limits from the remote API for sequence numbers and the length of sequence names.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class SequenceValidation
    {
        public int SequenceNumberMin { get; set; }

        public int SequenceNumberMax { get; set; }

        public int SequenceNameLength { get; set; }
    }
}
