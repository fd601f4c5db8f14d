namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    /// <summary>
    /// The transaction guid payload
    /// </summary>
    public class AcknowledgedMessagesPayload
    {
        /// <summary>
        /// Gets or sets the international unique tranaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }
        /// <summary>
        /// The array may be null or empty when nothing was acknowledged. Codes are plain ints, with
        /// no check against a catalogue.
        /// </summary>
        public int[] AcknowledgedMessageCodes { get; set; }
    }
}
