using System;

namespace Norlerex.Domain.Models.Topics.ProcessMessages.ProcessStateMessage
{
    /// <summary>
    /// A ProcessStateMessage
    /// </summary>
    public class ProcessStateMessage
    {
        /// <summary>
        /// Gets or sets the index of the current step.
        /// </summary>
        /// <value>
        /// The index of the current step.
        /// </value>
        public int IndexOfCurrentStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [was io].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [was io]; otherwise, <c>false</c>.
        /// </value>
        public bool? WasIo { get; set; }

        /// <summary>
        /// Gets or sets the barcode of part.
        /// </summary>
        /// <value>
        /// The barcode of part.
        /// </value>
        public string BarcodeOfPart { get; set; }

        /// <summary>
        /// Nullable, so a message may have no sequence; the log text then shows an empty value
        /// after "SequenceIdentifier: ".
        /// </summary>
        public int? SequenceIdentifier { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // WasIo is a nullable bool, so the text reads True, False or empty when the state is
            // unknown. There is no trailing semicolon, unlike most other messages in this model
            // set.
            return string.Format("IndexOfCurrentStep: {0}; WasIo: {1}; BarcodeOfPart: {2}; SequenceIdentifier: {3}", IndexOfCurrentStep, WasIo, BarcodeOfPart, SequenceIdentifier);
        }
    }
}
