using System;

namespace Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages
{
    /// <summary>
    /// A SystemMessage
    /// </summary>
    public class SystemMessage
    {
        /// <summary>
        /// Gets or sets the message identifier.
        /// </summary>
        /// <value>
        /// The message identifier.
        /// </value>
        public int MessageId { get; set; }

        /// <summary>
        /// Gets or sets the occured on.
        /// </summary>
        /// <value>
        /// The occured on.
        /// </value>
        public DateTime OccuredOn { get; set; }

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
            // DateTime is formatted with the current culture, so the same message can log
            // differently on machines with other regional settings. The text ends with a
            // semicolon, like the other log strings in this model set.
            return string.Format("MessageId: {0}; OccuredOn: {1}; MessageCode: {2};",
                MessageId, OccuredOn, MessageCode);
        }
    }
}
