namespace Norlerex.Domain.Models.Topics.GetMessages.Maintenance
{
    /// <summary>
    /// A MaintenanceSystemData
    /// </summary>
    public class MaintenanceSystemData
    {
        /// <summary>
        /// Gets or sets the current relubrication count of the turbine.
        /// </summary>
        /// <value>
        /// The current relubrication count of the turbine.
        /// </value>
        public int RelubricationTurbineCurrent { get; set; }

        /// <summary>
        /// Gets or sets the current relubrication count of the generator.
        /// </summary>
        /// <value>
        /// The current relubrication count of the generator.
        /// </value>
        public int RelubricationGeneratorCurrent { get; set; }
    }
}
