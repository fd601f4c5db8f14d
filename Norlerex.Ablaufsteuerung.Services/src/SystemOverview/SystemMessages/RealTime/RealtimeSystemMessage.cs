namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.RealTime
{
    using System;

    /// <summary>
    /// Unlike the REST model, MessageId is not nullable here and has no category, component,
    /// description or pictures.
    /// </summary>
    public class RealtimeSystemMessage
    {
        /// <summary>
        /// Gets and sets the MessageId of the system message
        /// </summary>
        public int MessageId { get; set; }

        /// <summary>
        /// Gets or sets the DateTime of the RealtimeSystemMessages
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Gets or sets the ErrorCode of the RealtimeSystemMessages
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Only the timestamp and error code are shown; MessageId is left out of the text.
        /// </summary>
        public override string ToString()
        {
            return $"{DateTime}: Errorcode: {ErrorCode}";
        }
    }
}
