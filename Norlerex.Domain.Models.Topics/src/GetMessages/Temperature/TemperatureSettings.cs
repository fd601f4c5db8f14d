namespace Norlerex.Domain.Models.Topics.GetMessages.Temperature
{
    /// <summary>
    /// A TemperatureSettings
    /// </summary>
    public class TemperatureSettings
    {
        /// <summary>
        /// Gets or sets the turbine stop temperature.
        /// </summary>
        /// <value>
        /// The turbine stop temperature.
        /// </value>
        public int TurbineStopTemperature { get; set; }

        /// <summary>
        /// Gets or sets the turbine minimum temperature.
        /// </summary>
        /// <value>
        /// The turbine minimum temperature.
        /// </value>
        public int TurbineMinimumTemperature { get; set; }

        /// <summary>
        /// Gets or sets the turbine maximum temperature.
        /// </summary>
        /// <value>
        /// The turbine maximum temperature.
        /// </value>
        public int TurbineMaximumTemperature { get; set; }

        /// <summary>
        /// Gets or sets the turbine maximum gradient temperature per time.
        /// </summary>
        /// <value>
        /// The turbine maximum gradient temperature per time.
        /// </value>
        public int TurbineMaxAllowedIncreaseTemperature { get; set; }

        /// <summary>
        /// Gets or sets the turbine maximum gradient temperature time.
        /// </summary>
        /// <value>
        /// The turbine maximum gradient temperature time.
        /// </value>
        public int TurbineMaxAllowedIncreaseTime { get; set; }

        /// <summary>
        /// Gets or sets the generator stop temperature.
        /// </summary>
        /// <value>
        /// The generator stop temperature.
        /// </value>
        public int GeneratorStopTemperature { get; set; }

        /// <summary>
        /// Gets or sets the generator minimum temperature.
        /// </summary>
        /// <value>
        /// The generator minimum temperature.
        /// </value>
        public int GeneratorMinimumTemperature { get; set; }

        /// <summary>
        /// Gets or sets the generator maximum temperature.
        /// </summary>
        /// <value>
        /// The generator maximum temperature.
        /// </value>
        public int GeneratorMaximumTemperature { get; set; }

        /// <summary>
        /// Gets or sets the generator maximum gradient temperature per time.
        /// </summary>
        /// <value>
        /// The generator maximum gradient temperature per time.
        /// </value>
        public int GeneratorMaxAllowedIncreaseTemperature { get; set; }

        /// <summary>
        /// Gets or sets the generator maximum gradient temperature time.
        /// </summary>
        /// <value>
        /// The generator maximum gradient temperature time.
        /// </value>
        public int GeneratorMaxAllowedIncreaseTime { get; set; }

        /// <summary>
        /// Gets or sets the winding stop temperature.
        /// </summary>
        /// <value>
        /// The winding stop temperature.
        /// </value>
        public int WindingStopTemperature { get; set; }

        /// <summary>
        /// Gets or sets the winding warn temperature.
        /// </summary>
        /// <value>
        /// The winding warn temperature.
        /// </value>
        public int WindingWarnTemperature { get; set; }

        /// <summary>
        /// Gets or sets the start fan at temperature.
        /// </summary>
        /// <value>
        /// The start fan at temperature.
        /// </value>
        public int StartFanAtTemperature { get; set; }

        /// <summary>
        /// Gets or sets the emergency stop at temperature.
        /// </summary>
        /// <value>
        /// The emergency stop at temperature.
        /// </value>
        public int EmergencyStopAtTemperature { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is water cooling present.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is water cooling present; otherwise, <c>false</c>.
        /// </value>
        public bool IsWaterCoolingPresent { get; set; }

        /// <summary>
        /// Gets or sets the preheating temperature bearings.
        /// </summary>
        /// <value>
        /// The preheating temperature bearings.
        /// </value>
        public int PreheatingTemperatureBearings { get; set; }

        /// <summary>
        /// Gets or sets the PTC thermistor.
        /// </summary>
        /// <value>
        /// The PTC thermistor.
        /// </value>
        public string PtcThermistor { get; set; }

        /// <summary>
        /// Gets or sets the maximum allowed gas leak temperature.
        /// </summary>
        /// <value>
        /// The maximum allowed gas leak temperature.
        /// </value>
        public int MaximumAllowedGasLeakTemperature { get; set; }
    }
}
