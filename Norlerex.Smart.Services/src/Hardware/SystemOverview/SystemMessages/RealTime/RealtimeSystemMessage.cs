using System;

namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.RealTime
{
    /// <summary>
    /// A system message with only the required information used in frontend.
    /// </summary>
    public class RealtimeSystemMessage
    {
        /// <summary>
        /// The message id.
        /// </summary>
        public int MessageId { get; set; }

        /// <summary>
        /// Gets the DateTime.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Gets the erro code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// To string implementation with datetime and error code.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            // Both values are interpolated with the current culture, so the date format of this
            // text depends on the thread culture.
            return $"{DateTime}: Errorcode: {ErrorCode}";
        }
    }
}
