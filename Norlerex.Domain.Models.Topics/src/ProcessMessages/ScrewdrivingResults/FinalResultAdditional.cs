namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A FinalResultAdditional
    /// </summary>
    public class FinalResultAdditional
    {
        /// <summary>
        /// Gets or sets the started executing at.
        /// </summary>
        /// <value>
        /// The started executing at.
        /// </value>
        public DateTime StartedExecutingAt { get; set; }

        /// <summary>
        /// Gets or sets the ip address of master device.
        /// </summary>
        /// <value>
        /// The ip address of master device.
        /// </value>
        public string IpAddressOfMasterDevice { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Serial number and Content are not part of the text, so the log shows only when and
            // from which master device the result came. The line has no trailing semicolon, unlike
            // its neighbours. A null address prints as nothing.
            return $"StartedExecutingAt: {this.StartedExecutingAt}; IpAddressOfMasterDevice: {this.IpAddressOfMasterDevice}";
        }
    }
}
