using System.IO.Ports;

namespace Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;

/// <summary>
/// Serial port adapter.
/// </summary>
public class SerialPortAdapter : ISerialPort
{
    /// <summary>
    /// Serial port.
    /// </summary>
    public SerialPort SerialPort { get; }

    /// <summary>
    /// Initialize a new instance of the <see cref="SerialPortAdapter"/> class.
    /// </summary>
    /// <param name="serialPort"></param>
    public SerialPortAdapter(SerialPort serialPort)
    {
        SerialPort = serialPort;
    }

    /// <summary>
    /// Opens a new serial port connection.
    /// </summary>
    public void Open()
    {
        // This throws if the named port is missing or already in use by another process.
        SerialPort.Open();
    }

    /// <summary>
    /// Closes the port connection, sets the <see cref="IsOpen"/> property to false, and disposes of the internal <see cref="Stream"/> object.
    /// </summary>
    public void Close()
    {
        // Closing releases the port so it can be opened again.
        SerialPort.Close();
    }

    /// <summary>
    /// Gets a value indicating the open or closed status of the <see cref="SerialPort"/> object.
    /// </summary>
    public bool IsOpen => SerialPort.IsOpen;

    /// <summary>
    /// Discards all buffer data.
    /// </summary>
    public void DiscardBuffers()
    {
        // The input and output buffers are both cleared, which discards any bytes still waiting to
        // be sent.
        SerialPort.DiscardInBuffer();
        SerialPort.DiscardOutBuffer();
    }

    /// <summary>
    /// Writes a specified number of bytes to the serial port using data from a buffer.
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    public void Write(byte[] buffer, int offset, int count)
    {
        SerialPort.Write(buffer, offset, count);
    }

    /// <summary>
    /// Reads a number of bytes from the. SerialPort input buffer and writes those bytes into a byte array at the specified offset.
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public int Read(byte[] buffer, int offset, int count)
    {
        // The 50 ms pause lets more bytes arrive, but count was set by the caller before the
        // pause.
        Thread.Sleep(50);
        // This returns the number of bytes actually read, which may be fewer than count; the value
        // is ignored by Connection.
        return SerialPort.Read(buffer, offset, count);
    }

    /// <summary>
    /// Gets a value that represents the number of bytes that are available in the receive buffer.
    /// </summary>
    public int BytesToRead => SerialPort.BytesToRead;
}
