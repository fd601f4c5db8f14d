using System;
using System.Collections.Generic;

namespace Norlerex.Domain.Models.Topics.DeviceInformations
{
    /// <summary>
    /// A SystemMessageCode
    /// </summary>
    public class SystemMessageCode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemMessageCode"/> class.
        /// </summary>
        public SystemMessageCode()
        {
            // The constructor starts with an empty list, but the property has a public setter, so
            // it can still be set to null later. Code that reads TextualRepresentation should
            // allow for that.
            TextualRepresentation = new List<SystemMessageTextualRepresentation>();
        }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        /// <value>
        /// The message code.
        /// </value>
        public int MessageCode { get; set; }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>
        /// The type of the message.
        /// </value>
        public SystemMessageType MessageType { get; set; }

        /// <summary>
        /// Gets or sets the message version.
        /// </summary>
        /// <value>
        /// The message version.
        /// </value>
        public int MessageVersion { get; set; }

        /// <summary>
        /// Gets or sets the textual representation.
        /// </summary>
        /// <value>
        /// The textual representation.
        /// </value>
        public List<SystemMessageTextualRepresentation> TextualRepresentation { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The textual representations are not included, only their code, type and version.
            // MessageType prints by name. An unset type reads Unspecified, because that member is
            // 0.
            return string.Format("MessageCode: {0}; MessageType: {1}; MessageVersion: {2};", MessageCode, MessageType, MessageVersion);
        }
    }

    /// <summary>
    /// Type of the message
    /// </summary>
    public enum SystemMessageType
    {
        /// <summary>
        /// The unspecified
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The information
        /// </summary>
        Information = 1,

        /// <summary>
        /// The warning
        /// </summary>
        Warning = 2,

        /// <summary>
        /// The error
        /// </summary>
        Error = 3
    }
}
