namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput
{
    /// <summary>
    /// Linux sysfs paths for the on-board ADC.
    /// </summary>
    public static class AnalogInputInterface
    {
        /// <summary>
        /// File Path to check if interface is enabled
        /// </summary>
        public const string AnalogActivationCheckFile = "/sys/bus/iio/devices/iio:device0/name";

        /// <summary>
        /// File Path to activate reading in of analog imputs
        /// </summary>
        public const string AnalogActivationPathFile = "/sys/devices/bone_capemgr.9/slots";

        /// <summary>
        /// Value / Content to write into AnalogActivationPathFile
        /// </summary>
        public const string AnalogActivationValue = "BB-ADC";

        /// <summary>
        /// Analogeingang 0: /sys/bus/iio/devices/iio:device0/in_voltage0_raw
        /// </summary>
        public const string AnalogInputIn0 = "/sys/bus/iio/devices/iio:device0/in_voltage0_raw";

        /// <summary>
        /// Analogeingang 1: /sys/bus/iio/devices/iio:device0/in_voltage1_raw
        /// </summary>
        public const string AnalogInputIn1 = "/sys/bus/iio/devices/iio:device0/in_voltage1_raw";

        /// <summary>
        /// Analogeingang 2: /sys/bus/iio/devices/iio:device0/in_voltage2_raw
        /// </summary>
        public const string AnalogInputIn2 = "/sys/bus/iio/devices/iio:device0/in_voltage2_raw";

        /// <summary>
        /// Analogeingang 3: /sys/bus/iio/devices/iio:device0/in_voltage3_raw
        /// </summary>
        public const string AnalogInputIn3 = "/sys/bus/iio/devices/iio:device0/in_voltage3_raw";

        /// <summary>
        /// Analogeingang 4: /sys/bus/iio/devices/iio:device0/in_voltage4_raw
        /// </summary>
        public const string AnalogInputIn4 = "/sys/bus/iio/devices/iio:device0/in_voltage4_raw";

        /// <summary>
        /// Analogeingang 5: /sys/bus/iio/devices/iio:device0/in_voltage5_raw 
        /// </summary>
        public const string AnalogInputIn5 = "/sys/bus/iio/devices/iio:device0/in_voltage5_raw";

        /// <summary>
        /// Analogeingang 6: /sys/bus/iio/devices/iio:device0/in_voltage6_raw 
        /// </summary>
        public const string AnalogInputIn6 = "/sys/bus/iio/devices/iio:device0/in_voltage6_raw";
    }
}
