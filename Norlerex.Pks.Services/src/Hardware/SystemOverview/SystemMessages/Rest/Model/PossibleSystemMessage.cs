/*
 * A catalogue entry for an error code the system can report, with a title, a suggested solution
 * and a message version number.
 */
using System;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    public class PossibleSystemMessage
    {
        public DateTime OccuredOn { get; set; }
        public ErrorCategory Category { get; set; }
        public int ErrorCode { get; set; }
        public string MessageTitle { get; set; }
        public string PossibleSolution { get; set; }
        public int MessageVersion { get; set; }
    }
}
