/*
 * Summarises a sequence by id, number, title, description and validity; unlike the model's
 * nullable SequenceId, Id here is a plain int.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    [ArrayDimensions(100)]
    public sealed class ScrewdrivingSequenceReduced
    {
        public int Id { get; set; }

        public int SequenceNumber { get; set; }

        public string SequenceTitle { get; set; }

        public string SequenceDescription { get; set; }

        public bool IsValid { get; set; }
    }
}
