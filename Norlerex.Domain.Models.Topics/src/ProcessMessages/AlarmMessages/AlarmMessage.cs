using System;

namespace Norlerex.Domain.Models.Topics.ProcessMessages.AlarmMessages
{
    /// <summary>
    /// A AlarmMessage
    /// </summary>
    public class AlarmMessage
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the occured on.
        /// </summary>
        /// <value>
        /// The occured on.
        /// </value>
        public DateTime OccuredOn { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Message is written before Title, which is the reverse of the property order.
            // OccuredOn is formatted with the current culture.
            return string.Format("Message: {0}; Title: {1}; OccuredOn: {2};", Message, Title, OccuredOn);
        }
    }
}
