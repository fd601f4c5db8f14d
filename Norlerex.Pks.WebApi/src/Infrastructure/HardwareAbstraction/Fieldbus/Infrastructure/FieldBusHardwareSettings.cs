using System.IO.Ports;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    /// <summary>
    /// Serial link settings for the fieldbus module: 115200 baud, 8 data bits, even parity, one
    /// stop bit.
    /// </summary>
    public static class FieldBusHardwareSettings
    {
        // The environment variable NORLEREX_PKS_FIELDBUS_PORT moves the serial port, so that tests
        // and tries talk to a stand-in on a pseudo-terminal instead of the device's UART.
        public static string SerialPort => System.Environment.GetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT") ?? "/dev/ttyS1";

        public const int BaudRate = 115200;

        public const int DataBits = 8;

        public const StopBits StopBits = System.IO.Ports.StopBits.One;

        public const Parity Parity = System.IO.Ports.Parity.Even;

        /// <summary>
        /// Up to 3 attempts with 200 ms between them, so a failed call takes at least 400 ms of
        /// waiting.
        /// </summary>
        public const int Retries = 3;

        public const int WaitToRetryMilliseconds = 200;

        /// <summary>
        /// Timeouts are in milliseconds.
        /// </summary>
        public const int WriteTimeout = 1000;

        public const int ReadTimeout = 500;
    }
}
