namespace Norlerex.Domain.Models.Topics.GetMessages.Temperature
{
    /// <summary>
    /// A TemperatureSystemData
    /// </summary>
    public class TemperatureSystemData
    {
        /// <summary>
        /// Gets or sets the turbine temperature.
        /// </summary>
        /// <value>
        /// The turbine temperature.
        /// </value>
        public double TurbineTemperature { get; set; }

        /// <summary>
        /// Gets or sets the generator temperature.
        /// </summary>
        /// <value>
        /// The generator temperature.
        /// </value>
        public double GeneratorTemperature { get; set; }

        /// <summary>
        /// Gets or sets the winding temperature1.
        /// </summary>
        /// <value>
        /// The winding temperature1.
        /// </value>
        public double WindingTemperature1 { get; set; }

        /// <summary>
        /// Gets or sets the winding temperature2.
        /// </summary>
        /// <value>
        /// The winding temperature2.
        /// </value>
        public double WindingTemperature2 { get; set; }

        /// <summary>
        /// Gets or sets the winding temperature3.
        /// </summary>
        /// <value>
        /// The winding temperature3.
        /// </value>
        public double WindingTemperature3 { get; set; }

        /// <summary>
        /// Gets or sets the in temperature of the water cooling.
        /// </summary>
        /// <value>
        /// The in temperature of the water cooling.
        /// </value>
        public double WaterCoolingInTemperature { get; set; }

        /// <summary>
        /// Gets or sets the outgoing temperature of the water cooling.
        /// </summary>
        /// <value>
        /// The outgoing temperature of the water cooling.
        /// </value>
        public double WaterCoolingOutTemperature { get; set; }
    }
}
