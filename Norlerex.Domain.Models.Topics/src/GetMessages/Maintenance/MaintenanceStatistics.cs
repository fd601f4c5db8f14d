namespace Norlerex.Domain.Models.Topics.GetMessages.Maintenance
{
    using System;

    /// <summary>
    /// A BearingType
    /// </summary>
    public enum EnumBearingType
    {
        /// <summary>
        /// The generator
        /// </summary>
        Generator,

        /// <summary>
        /// The turbine
        /// </summary>
        Turbine
    }
    /// <summary>
    /// A MaintenanceStatistics
    /// </summary>
    public class MaintenanceStatistics
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MaintenanceStatistics" /> is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if active; otherwise, <c>false</c>.
        /// </value>
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the type of the bearing.
        /// </summary>
        /// <value>
        /// The type of the bearing.
        /// </value>
        public EnumBearingType BearingType { get; set; }

        /// <summary>
        /// Gets or sets the was reseted on.
        /// </summary>
        /// <value>
        /// The was reseted on.
        /// </value>
        public DateTime? WasResetedOn { get; set; }

        /// <summary>
        /// Gets or sets the last relubrication.
        /// </summary>
        /// <value>
        /// The last relubrication.
        /// </value>
        public DateTime? LastRelubrication { get; set; }

        /// <summary>
        /// Gets or sets the operating hours last relubrication.
        /// </summary>
        /// <value>
        /// The operating hours last relubrication.
        /// </value>
        public double OperatingHoursLastRelubrication { get; set; }

        /// <summary>
        /// Gets or sets the count relubricated.
        /// </summary>
        /// <value>
        /// The count relubricated.
        /// </value>
        public int CountRelubricated { get; set; }

        /// <summary>
        /// Gets or sets the count last relubricated.
        /// </summary>
        /// <value>
        /// The count last relubricated.
        /// </value>
        public int CountLastRelubricated { get; set; }
    }
}
