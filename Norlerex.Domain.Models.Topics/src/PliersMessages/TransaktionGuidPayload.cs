namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The transaction guid payload
    /// </summary>
    public class TransaktionGuidPayload
    {
        /// <summary>
        /// Gets or sets the international unique tranaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }
    }
}
