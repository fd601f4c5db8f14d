namespace Norlerex.Domain.Models.Topics.GetMessages.Performance
{
    /// <summary>
    /// A PerformanceSystemData
    /// </summary>
    public class PerformanceSystemData
    {
        /// <summary>
        /// Gets or sets the operating hours.
        /// </summary>
        /// <value>
        /// The operating hours.
        /// </value>
        public double OperatingHours { get; set; }

        /// <summary>
        /// Gets or sets the count kilo watt hours.
        /// </summary>
        /// <value>
        /// The count kilo watt hours.
        /// </value>
        public double CountKiloWattHours { get; set; }

        /// <summary>
        /// Gets or sets the feed in power.
        /// </summary>
        /// <value>
        /// The feed in power.
        /// </value>
        public double FeedInPower { get; set; }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        /// <value>
        /// The speed.
        /// </value>
        public double Speed { get; set; }

        /// <summary>
        /// Gets or sets the generated power.
        /// </summary>
        /// <value>
        /// The generated power.
        /// </value>
        public double GeneratedPower { get; set; }

        /// <summary>
        /// Gets or sets the mass flow.
        /// </summary>
        /// <value>
        /// The mass flow.
        /// </value>
        public double MassFlow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [emergency mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [emergency mode]; otherwise, <c>false</c>.
        /// </value>
        public bool EmergencyMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [inlet valve].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [inlet valve]; otherwise, <c>false</c>.
        /// </value>
        public bool InletValve { get; set; }

        /// <summary>
        /// Gets or sets the gas inlet temperature.
        /// </summary>
        /// <value>
        /// The gas inlet temperature.
        /// </value>
        public double GasInletTemperature { get; set; }

        /// <summary>
        /// Gets or sets the gas outlet temperature.
        /// </summary>
        /// <value>
        /// The gas outlet temperature.
        /// </value>
        public double GasOutletTemperature { get; set; }

        /// <summary>
        /// Gets or sets the gas inlet pressure.
        /// </summary>
        /// <value>
        /// The gas inlet pressure.
        /// </value>
        public double GasInletPressure { get; set; }

        /// <summary>
        /// Gets or sets the gas outlet pressure.
        /// </summary>
        /// <value>
        /// The gas outlet pressure.
        /// </value>
        public double GasOutletPressure { get; set; }
    }
}
