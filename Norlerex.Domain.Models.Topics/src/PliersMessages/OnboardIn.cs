namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The onboard in class
    /// </summary>
    public class OnboardIn
    {
        /// <summary>
        /// Gets or sets the emergency stop.
        /// </summary>
        public string EmergencyStop { get; set; }

        /// <summary>
        /// Gets or sets the di1reserve.
        /// </summary>
        public string DI1reserve { get; set; }

        /// <summary>
        /// Gets or sets the di2reserve.
        /// </summary>
        public string Di2reserve { get; set; }

        /// <summary>
        /// Gets or sets the actual value pressure regulator.
        /// </summary>
        public string ActualValuePressureRegulator { get; set; }

        /// <summary>
        /// Gets or sets the air pressure regulator.
        /// </summary>
        public string AirPressureRegulator { get; set; }

        /// <summary>
        /// Gets or sets the air pressure incomming.
        /// </summary>
        public string AirPressureIncomming { get; set; }
    }
}
