using System.IO.Ports;

namespace Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;

/// <summary>
/// Serial port instance factory.
/// </summary>
public class SerialPortFactory : ISerialPortFactory
{
    /// <summary>
    /// Create a serial port connection instance.
    /// </summary>
    /// <param name="connectionOptions"></param>
    /// <returns></returns>
    public ISerialPort Create(ConnectionOptions connectionOptions)
    {
        // One timeout is used for both reads and writes; for example, 5000 means each call may
        // wait up to 5 s.
        var serialPort = new SerialPort
        {
            BaudRate = connectionOptions.BaudRate,
            PortName = connectionOptions.ComPort,
            DataBits = connectionOptions.DataBits,
            Parity = connectionOptions.Parity,
            StopBits = connectionOptions.StopBits,
            WriteTimeout = connectionOptions.Timeout,
            ReadTimeout = connectionOptions.Timeout
        };
        return new SerialPortAdapter(serialPort);
    }
}
