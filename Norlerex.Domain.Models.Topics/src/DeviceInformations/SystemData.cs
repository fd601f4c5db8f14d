using System;

namespace Norlerex.Domain.Models.Topics.DeviceInformations
{
    /// <summary>
    /// A SystemData
    /// </summary>
    public class SystemData
    {
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public KnownDeviceType DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the software version.
        /// </summary>
        /// <value>
        /// The software version.
        /// </value>
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        public string IpAdress { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // DeviceType prints as its enum name. Unknown is the default value 0, so an unset type
            // reads Unknown. IpAdress is spelled this way in both the property and the label, and
            // renaming it would change serialized names and log text. Null strings print as empty
            // values.
            return string.Format("SerialNumber: {0}; DeviceName: {1}; DeviceType: {2}; SoftwareVersion: {3}; IpAdress: {4};",
                SerialNumber, DeviceName, DeviceType, SoftwareVersion, IpAdress);
        }
    }
}
