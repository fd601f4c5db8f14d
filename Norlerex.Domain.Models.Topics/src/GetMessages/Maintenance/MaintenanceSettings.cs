namespace Norlerex.Domain.Models.Topics.GetMessages.Maintenance
{
    /// <summary>
    /// A MaintenanceSettings
    /// </summary>
    public class MaintenanceSettings
    {
        /// <summary>
        /// Gets or sets the relubrication maximum of turbine.
        /// </summary>
        /// <value>
        /// The relubrication turbine maximum.
        /// </value>
        public int RelubricationTurbineMaximum { get; set; }

        /// <summary>
        /// Gets or sets the relubrication intervall turbine in hours.
        /// </summary>
        /// <value>
        /// The relubrication intervall turbine in hours.
        /// </value>
        public int RelubricationIntervallTurbineInHours { get; set; }

        /// <summary>
        /// Gets or sets if relubrication is lees than the remaining turbineon.
        /// </summary>
        /// <value>
        /// The warn if less relubrication remaining turbine.
        /// </value>
        public int WarnIfLessRelubricationRemainingTurbine { get; set; }

        /// <summary>
        /// Gets or sets the relubrication maximum of generator.
        /// </summary>
        /// <value>
        /// The relubrication generator maximum.
        /// </value>
        public int RelubricationGeneratorMaximum { get; set; }

        /// <summary>
        /// Gets or sets if relubrication is lees than the remaining generator.
        /// </summary>
        /// <value>
        /// The warn if less relubrication remaining generator.
        /// </value>
        public int WarnIfLessRelubricationRemainingGenerator { get; set; }

        /// <summary>
        /// Gets or sets the relubrication intervall generator in hours.
        /// </summary>
        /// <value>
        /// The relubrication intervall generator in hours.
        /// </value>
        public int RelubricationIntervallGeneratorInHours { get; set; }

        /// <summary>
        /// Gets or sets the wait for next bearing hours.
        /// </summary>
        /// <value>
        /// The wait for next bearing hours.
        /// </value>
        public int WaitForNextBearingHours { get; set; }
    }
}
