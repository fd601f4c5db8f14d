namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    /// <summary>
    /// A FinalResultWithId
    /// </summary>
    /// <seealso cref="FinalResult" />
    public class FinalResultWithId : FinalResult
    {
        /// <summary>
        /// Gets or sets the final result identifier.
        /// </summary>
        /// <value>
        /// The final result identifier.
        /// </value>
        public int FinalResultId { get; set; }

        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public int DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public string Area { get; set; }
    }
}
