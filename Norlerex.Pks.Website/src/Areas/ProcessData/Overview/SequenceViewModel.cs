/*
 * Display model for one sequence in a list, whose number, code and name columns get localized
 * captions.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.ProcessData.Overview
{
    public sealed class SequenceViewModel
    {
        public int? SequenceIdentifier { get; set; }
        [LocalizedDisplayName(LanguageKey.SequenceNumber)]
        public int SequenceNumber { get; set; }
        [LocalizedDisplayName(LanguageKey.ProductCode)]
        public string ProductCode { get; set; }
        [LocalizedDisplayName(LanguageKey.ProductName)]
        public string ProductName { get; set; }

        /// <summary>
        /// SequenceNumber.Value throws InvalidOperationException when the sequence has no number,
        /// while the identifier is copied as is and may be null.
        /// </summary>
        public static SequenceViewModel ToViewModel(Sequence sequence)
        {
            return new SequenceViewModel
            {
                SequenceIdentifier = sequence.SequenceIdentifier,
                SequenceNumber = sequence.SequenceNumber.Value,
                ProductName = sequence.ProductName
            };
        }
    }
    
}
