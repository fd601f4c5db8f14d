using System;

namespace Norlerex.Domain.Models.Topics.DeviceInformations
{
    /// <summary>
    /// A SystemMessageTextualRepresentation
    /// </summary>
    public class SystemMessageTextualRepresentation
    {
        /// <summary>
        /// Gets or sets the message title.
        /// </summary>
        /// <value>
        /// The message title.
        /// </value>
        public string MessageTitle { get; set; }

        /// <summary>
        /// Gets or sets the possible cause.
        /// </summary>
        /// <value>
        /// The possible cause.
        /// </value>
        public string PossibleCause { get; set; }

        /// <summary>
        /// Gets or sets the possible solution.
        /// </summary>
        /// <value>
        /// The possible solution.
        /// </value>
        public string PossibleSolution { get; set; }

        /// <summary>
        /// Gets or sets the valid for language ISO code.
        /// </summary>
        /// <value>
        /// The valid for language ISO code.
        /// </value>
        public string ValidforLanguageIsoCode { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // All four strings are written in full, so long cause or solution texts make long log
            // lines. Null values show as empty segments.
            return $"MessageTitle: {MessageTitle}; PossibleCause: {PossibleCause}; " +
                $"PossibleSolution: {PossibleSolution}; ValidforLanguageIsoCode: {ValidforLanguageIsoCode};";
        }
    }
}
