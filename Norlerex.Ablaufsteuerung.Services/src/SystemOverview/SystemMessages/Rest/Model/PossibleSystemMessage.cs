namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    /// <summary>
    ///     Represents an instance of a <see cref="PossibleSystemMessage" />.
    /// </summary>
    public class PossibleSystemMessage
    {
        /// <summary>
        ///     Gets or sets the category of the message.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        ///     Gets or sets the error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        ///     Gets or sets the title of the message.
        /// </summary>
        public string MessageTitle { get; set; }

        /// <summary>
        ///     Gets or sets the possible solution of the system message.
        /// </summary>
        public string PossibleSolution { get; set; }

        /// <summary>
        ///     Gets or sets the message version.
        /// </summary>
        public int MessageVersion { get; set; }
    }
}
