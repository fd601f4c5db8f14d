/*
 * A short listing entry for one current program, with its id, number and title and without its
 * steps.
 */
using Norlerex.Core.Internationalisation.Attributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class InternalLogicCurrentProgramReduced
    {
        /// <summary>
        /// The property is SequenceId, but its display name uses the InternalLogicSequenceId key,
        /// the id property of the full program.
        /// </summary>
        [LocalizedDisplayName("InternalLogicSequenceId")]
        public string SequenceId { get; set; }

        public int SequenceNumber { get; set; }

        [LocalizedDisplayName("SequenzTitle")]
        public string SequenceTitle { get; set; }

        public override string ToString()
        {
            return $"SequenceId: {SequenceId}, " +
                   $"SequenceNumber: {SequenceNumber}, " +
                   $"SequenceTitle: {SequenceTitle}; ";
        }
    }
}
