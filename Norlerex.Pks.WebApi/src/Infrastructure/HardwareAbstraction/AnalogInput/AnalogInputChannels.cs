namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput
{
    /// <summary>
    /// Each value equals the index N in the matching in_voltageN_raw file, so the number must not
    /// change.
    /// </summary>
    public enum AnalogInputChannels
    {
        /// <summary>
        /// Analogeingang 0: /sys/bus/iio/devices/iio:device0/in_voltage0_raw
        /// </summary>
        AnalogIn0_XValue = 0,

        /// <summary>
        /// Analogeingang 1: /sys/bus/iio/devices/iio:device0/in_voltage1_raw
        /// </summary>
        AnalogIn1_YValue = 1,

        /// <summary>
        /// Analogeingang 2: /sys/bus/iio/devices/iio:device0/in_voltage2_raw
        /// </summary>
        AnalogIn2_ZValue = 2,

        /// <summary>
        /// Analogeingang 3: /sys/bus/iio/devices/iio:device0/in_voltage3_raw
        /// </summary>
        AnalogIn3_Temperature = 3,

        /// <summary>
        /// Analogeingang 4: /sys/bus/iio/devices/iio:device0/in_voltage4_raw
        /// </summary>
        AnalogIn4 = 4,

        /// <summary>
        /// Analogeingang 5: /sys/bus/iio/devices/iio:device0/in_voltage5_raw 
        /// </summary>
        AnalogIn5 = 5,

        /// <summary>
        /// Analogeingang 6: /sys/bus/iio/devices/iio:device0/in_voltage6_raw 
        /// </summary>
        AnalogIn6 = 6,
    }
}
