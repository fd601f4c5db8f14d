namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The transaction guid payload
    /// </summary>
    public class RaisedMessagesPayload
    {
        /// <summary>
        /// Gets or sets the international unique tranaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }
        /// <summary>
        /// Null or empty means no codes were raised. Duplicates are not prevented by this type.
        /// </summary>
        public int[] RaisedMessageCodes { get; set; }
    }
}
