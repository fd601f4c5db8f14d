namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The Ethercat IN class
    /// </summary>
    public class EtherCatIn
    {
        /// <summary>
        /// Gets or sets the Ethercat heartbeat.
        /// </summary>
        public string Heartbeat { get; set; }

        /// <summary>
        /// Gets or sets the force value.
        /// </summary>
        public string Force { get; set; }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        public string Temperature { get; set; }

        /// <summary>
        /// Gets or sets the gap.
        /// </summary>
        public string Gap { get; set; }

        /// <summary>
        /// Gets or sets the serialnumber.
        /// </summary>
        public string Serialnumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the pliers body.
        /// </summary>
        public string PliersBodyType { get; set; }

        /// <summary>
        /// Gets or sets the versionnumber.
        /// </summary>
        public string Versionnumber { get; set; }

        /// <summary>
        /// Gets or sets the number of closures.
        /// </summary>
        public string NumberOfClosures { get; set; }

        /// <summary>
        /// Gets or sets the status of the system.
        /// </summary>
        public string SystemStatus { get; set; }

        /// <summary>
        /// Gets or sets the button start pressed.
        /// </summary>
        public string ButtonStartPressed { get; set; }

        /// <summary>
        /// Gets or sets the button reserve pressed.
        /// </summary>
        public string ButtonReservePressed { get; set; }
    }
}
