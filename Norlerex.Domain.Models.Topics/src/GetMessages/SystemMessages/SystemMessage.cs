using System;

namespace Norlerex.Domain.Models.Topics.GetMessages.SystemMessages
{
    /// <summary>
    /// A SystemMessage
    /// </summary>
    public class SystemMessage
    {
        /// <summary>
        /// Gets or sets the occured on.
        /// </summary>
        /// <value>
        /// The occured on.
        /// </value>
        public DateTime OccuredOn { get; set; }

        /// <summary>
        /// Gets or sets the was acknowledge on.
        /// </summary>
        /// <value>
        /// The was acknowledge on.
        /// </value>
        public DateTime WasAcknowledgeOn { get; set; }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        /// <value>
        /// The message code.
        /// </value>
        public int MessageCode { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // WasAcknowledgeOn is not nullable, so a message that was never acknowledged carries
            // DateTime.MinValue, and the text then shows that minimum date. Dates use current
            // culture formatting.
            return string.Format("OccuredOn: {0}; WasAcknowledgeOn: {1}; MessageCode: {2};", OccuredOn, WasAcknowledgeOn, MessageCode);
        }
    }
}
