namespace Norlerex.Domain.Models.Topics.Gateway.Synchronization.Tool
{
    /// <summary>
    /// A ToolSynchronizationPayload
    /// </summary>
    public class ToolSynchronizationPayload
    {
        /// <summary>
        /// Gets or sets a value indicating whether [tool connected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [tool connected]; otherwise, <c>false</c>.
        /// </value>
        public bool ToolConnected { get; set; }

        /// <summary>
        /// Gets or sets the name of the screwdriver type.
        /// </summary>
        /// <value>
        /// The name of the screwdriver type.
        /// </value>
        public string ScrewdriverTypeName { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }
    }
}
