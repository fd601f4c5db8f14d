namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The hardware monitor payload
    /// </summary>
    public class HardwareMonitorPayload
    {
        /// <summary>
        /// Gets or sets the international unique transaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }

        /// <summary>
        /// Gets or sets the ethercat in.
        /// </summary>
        public EtherCatIn[] EtherCatIn { get; set; }

        /// <summary>
        /// Gets or sets the ethercat out.
        /// </summary>
        public EtherCatOut[] EtherCatOut { get; set; }

        /// <summary>
        /// Gets or sets the onboard input.
        /// </summary>
        public OnboardIn[] OnboardIn { get; set; }

        /// <summary>
        /// Gets or sets the onboard out.
        /// </summary>
        public OnboardOut[] OnboardOut { get; set; }
    }
}
