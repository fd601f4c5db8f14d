using System.IO.Ports;

namespace Norlerex.Esfm.Communication;

/// <summary>
/// Connection Options
/// </summary>
public class ConnectionOptions
{
    /// <summary>
    /// Controller Id
    /// </summary>
    public static readonly byte ControllerId = 1;

    /// <summary>
    /// Gets or sets the baud rate.
    /// </summary>
    public int BaudRate { get; set; }

    /// <summary>
    /// Gets or sets the parity.
    /// </summary>
    public Parity Parity { get; set; }

    /// <summary>
    /// Gets or sets the stop bits.
    /// </summary>
    public StopBits StopBits { get; set; }

    /// <summary>
    /// Gets or sets the number of data bits per byte.
    /// </summary>
    public int DataBits { get; set; }

    /// <summary>
    /// Gets or sets the com port.
    /// </summary>
    public string ComPort { get; set; }

    /// <summary>
    /// Gets or sets the a timeout in milliseconds.
    /// </summary>
    public int Timeout { get; set; }

    /// <summary>
    /// Gets or sets the a wait time in milliseconds.
    /// </summary>
    public int WaitTime { get; set; }

    /// <summary>
    /// Assings the values from de given options to its own.
    /// </summary>
    /// <param name="options"></param>
    public void AssignFrom(ConnectionOptions options)
    {
        // All settings are copied except ControllerId, which is static and shared by every
        // instance.
        BaudRate = options.BaudRate;
        ComPort = options.ComPort;
        Parity = options.Parity;
        StopBits = options.StopBits;
        DataBits = options.DataBits;
        Timeout = options.Timeout;
        WaitTime = options.WaitTime;
    }
}
