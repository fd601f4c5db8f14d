namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The Ethercat OUT class
    /// </summary>
    public class EtherCatOut
    {
        /// <summary>
        /// Gets or sets the Ethercat heartbeat.
        /// </summary>
        public string Heartbeat { get; set; }

        /// <summary>
        /// Gets or sets the set serialnumber.
        /// </summary>
        public string SetSerialnumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the set pliers body.
        /// </summary>
        public string SetPliersBodyType { get; set; }

        /// <summary>
        /// Gets or sets the led ok.
        /// </summary>
        public string LedOk { get; set; }

        /// <summary>
        /// Gets or sets the led nok.
        /// </summary>
        public string LedNok { get; set; }

        /// <summary>
        /// Gets or sets the buzzer.
        /// </summary>
        public string Buzzer { get; set; }

        /// <summary>
        /// Gets or sets the valve.
        /// </summary>
        public string Valve { get; set; }

        /// <summary>
        /// Gets or sets the increment number of closures.
        /// </summary>
        public string IncrementNumberOfClosures { get; set; }
    }
}
