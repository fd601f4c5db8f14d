#nullable enable
using System;

namespace Norlerex.Core.Internationalisation.Language.Infrastructure
{
    /// <summary>
    /// Holds one CSV row: its id, name, English text and text in the target language.
    /// </summary>
    public class CsvRowAggregated
    {
        ///<summary>
        /// ID of the Language Entry
        ///</summary>
        public string? Id { get; set; }

        /// <summary>
        /// The Name of the Language Entry
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// The English Version of the this entry
        /// </summary>
        public string? English { get; set; }

        /// <summary>
        /// The Version of the target Language
        /// </summary>
        public string? TargetLanguage { get; set; }

        /// <inheritdoc />
        public override string ToString() => Id + ": " + Name;
    }
}
