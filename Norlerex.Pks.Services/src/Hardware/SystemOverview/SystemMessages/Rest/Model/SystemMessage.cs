/*
 * A reported system message with when it occurred, its category, code, description, title and
 * suggested solution.
 */
using Norlerex.Pks.Services.Infrastructure;
using System;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    public sealed class SystemMessage
    {
        /// <summary>
        /// Nullable: null means no id is set.
        /// </summary>
        public int? SystemMessageId { get; set; }

        public DateTime OccuredOn { get; set; }

        public ErrorCategory Category { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public string PossibleSolution { get; set; }
        public string MessageTitle { get; set; }
    }
}
