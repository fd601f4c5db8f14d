using System;
using System.Collections.Generic;

namespace Norlerex.Domain.Models.Topics.DeviceInformations
{
    /// <summary>
    /// A AllSystemMessages
    /// </summary>
    public class AllSystemMessages
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AllSystemMessages"/> class.
        /// </summary>
        public AllSystemMessages()
        {
            Messages = new List<SystemMessageCode>();
        }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public KnownDeviceType DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        public List<SystemMessageCode> Messages { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Messages has a public setter. If it is set to null, reading Count throws
            // NullReferenceException here. With the default list, an empty catalogue gives
            // "Messages = 0".
            return $"{DeviceType}, Messages = {Messages.Count}";
        }
    }
}
