using System;

namespace Norlerex.Domain.Models.Topics.ClientStatusInformation
{
    /// <summary>
    /// The is alive message content
    /// </summary>
    public class IsAliveContent
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public string DeviceId { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // DeviceId is a string here, unlike the int DeviceId on FinalResultWithId. A null id
            // prints as "DeviceId = " with nothing after it.
            return $"DeviceId = {DeviceId}";
        }
    }
}
