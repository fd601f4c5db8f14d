using System;

namespace Norlerex.Domain.Models.Topics.ProcessMessages.Maintenance.TransferredScrewCycles
{
    /// <summary>
    /// A TransferredScrewCyclePayload
    /// </summary>
    public class TransferredScrewCyclePayload
    {
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the current cycles.
        /// </summary>
        /// <value>
        /// The current cycles.
        /// </value>
        public int CurrentCycles { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // CurrentCycles is an int, so it shows 0 when the payload gave no value. Any wider
            // count would have to change type here. A null serial number prints as an empty value.
            return string.Format("SerialNumber: {0}; CurrentCycles: {1};",
                SerialNumber, CurrentCycles);
        }
    }
}
