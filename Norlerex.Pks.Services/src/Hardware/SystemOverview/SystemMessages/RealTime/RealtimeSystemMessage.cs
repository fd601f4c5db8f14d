/*
 * A timestamped error code with a one-line text form.
 */
using System;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.RealTime
{
    public class RealtimeSystemMessage
    {
        public int MessageId { get; set; }
        public DateTime DateTime { get; set; }
        public int ErrorCode { get; set; }

        public override string ToString()
        {
            // DateTime is written with its default formatting, followed by text such as ":
            // Errorcode: 42"; MessageId is left out.
            return string.Concat(DateTime, ": Errorcode: ", ErrorCode);
        }
    }
}
