namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The Acknowledge payload
    /// </summary>
    public class AcknowledgePayload
    {
        /// <summary>
        /// Gets or sets the international unique transaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether operation was successful.
        /// </summary>
        public bool WasSuccessful { get; set; }

        /// <summary>
        /// Gets or sets the error reason if the operation was not successful.
        /// </summary>
        public string ErrorReason { get; set; }
    }
}
