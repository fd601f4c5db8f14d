using System;

namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    /// <summary>
    /// Represents a system message inclusive description.
    /// </summary>
    public sealed class SystemMessage
    {
        /// <summary>
        /// Gets or sets the unique identifier of the system message.
        /// </summary>
        public int? SystemMessageId { get; set; }
        
        /// <summary>
        /// Gets or sets the date time when the message was generated.
        /// </summary>
        public DateTime OccuredOn { get; set; }

        /// <summary>
        /// Gets or sets the error category.
        /// </summary>
        public ErrorCategory Category { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the localized and with variables filled message.
        /// </summary>
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the localized and with variables filled possible solution.
        /// </summary>
        public string PossibleSolution { get; set; }

        /// <summary>
        /// Gets or sets the message title.
        /// </summary>
        public string MessageTitle { get; set; }
    }
}
