namespace Norlerex.Domain.Models.Topics.PliersMessages
{
    using System;

    /// <summary>
    /// The final value payload
    /// </summary>
    public class FinalValuePayload
    {
        /// <summary>
        /// Gets or sets the international unique tranaction identifier of the assotiated message.
        /// </summary>
        public string TransactionGuid { get; set; }

        /// <summary>
        /// Gets or sets the started execution at.
        /// </summary>
        public DateTime StartedExecutionAt { get; set; }

        /// <summary>
        /// Gets or sets the cycle status.
        /// </summary>
        public int CycleStatus { get; set; }

        /// <summary>
        /// Gets or sets the gap.
        /// </summary>
        public double Gap { get; set; }

        /// <summary>
        /// Gets or sets the force.
        /// </summary>
        public double Force { get; set; }

        /// <summary>
        /// Gets or sets the process time.
        /// </summary>
        public int ProcessTime { get; set; }
        /// <summary>
        /// Plain string path. Nothing here checks that it exists or that it is well formed.
        /// </summary>
        public string MeasurementFilePath { get; set; }
    }
}
