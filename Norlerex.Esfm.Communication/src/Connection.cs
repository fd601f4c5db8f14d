using System.Collections.Concurrent;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.CrcCalculation;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;
using Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;

namespace Norlerex.Esfm.Communication;

/// <summary>
/// Class <c>Connection</c> provides methods to control the connection with anyDRIVE with
/// a serial interface to execute commands.
/// </summary>
/// <remarks>
/// Within this class the commands are executed synchronously in an queue.
/// </remarks>
public class Connection : IConnection
{
    private readonly ISerialPortFactory SerialPortFactory;
    private readonly ICrc16 Crc16;
    private ISerialPort SerialPort;
    private static SemaphoreSlim SemaphoreSlim = new(1, 1);
    private static int WaitTime;
    private CancellationToken CancellationToken;

    /// <summary>
    /// Gets a bool which gives the information if the serial port is open for communication.
    /// </summary>
    /// <returns>true, if the serial port is open.</returns>
    public bool IsConnected => SerialPort?.IsOpen == true;

    /// <summary>
    /// Occurs if the serial port is set active.
    /// </summary>
    public event EventHandler<EventArgs> Connected;

    /// <summary>
    /// Occurs if the serial port is released.
    /// </summary>
    public event EventHandler<EventArgs> Disconnected;

    /// <summary>
    /// Occurs if the connection is broken.
    /// </summary>
    /// <remarks>
    /// This event can also be triggered by manually disconnecting the connection.
    /// </remarks>
    public event EventHandler<EventArgs> ConnectionBroken;

    private ConcurrentQueue<IEsfmCommand> MessageCommandQueue = new();
    private readonly object LockObject = new();
    private readonly object Locker = new();

    /// <summary>
    /// Initialize a new isntance of the <see cref="Connection"/> class.
    /// </summary>
    /// <param name="serialPortFactory"></param>
    /// <param name="crc16"></param>
    public Connection(ISerialPortFactory serialPortFactory, ICrc16 crc16)
    {
        SerialPortFactory = serialPortFactory;
        Crc16 = crc16;
    }

    /// <summary>
    /// Provides the ability to open a connection with the specific configuration.
    /// </summary>
    /// <param name="options">Define settings for the serial port connection.</param>
    /// <param name="cancellationToken"></param>
    public void Open(Action<ConnectionOptions> options, CancellationToken cancellationToken)
    {
        // This check runs before the semaphore so that a second Open on an open connection returns
        // at once.
        if (SerialPort is not null)
        {
            return;
        }

        // The semaphore is static, so Open calls on different Connection instances also wait on
        // each other.
        SemaphoreSlim.Wait();
        try
        {
            // Checked again under the semaphore because another caller may have opened the port
            // while this one waited.
            if (SerialPort is not null)
            {
                return;
            }
            var serialPort = CreateSerialPort(options);
            // The port is opened before it is stored, so if Open throws, SerialPort stays null and
            // a later Open can retry.
            serialPort.Open();
            CancellationToken = cancellationToken;
            SerialPort = serialPort;
            // The queue loop runs while IsConnected is true, so SerialPort must be assigned before
            // this task starts.
            Task.Run(ProcessCommandQueue, cancellationToken);
            OnOpened();
        }
        finally
        {
            SemaphoreSlim.Release();
        }
    }

    /// <summary>
    /// Close the connection. Do nothing, if connection is already closed.
    /// </summary>
    public void Close()
    {
        if (SerialPort is null)
        {
            return;
        }
        // This pause of 100 ms runs before the port is closed.
        Thread.Sleep(100);
        SerialPort.Close();
        SerialPort = null;
        // Commands still queued are dropped and get neither a success nor an error callback.
        EnforceClear();
        OnClosed();
    }

    /// <summary>
    /// Add a command which should be executed.
    /// </summary>
    /// <param name="command"></param>
    public void PushMessage(IEsfmCommand command)
    {
        lock (Locker)
        {
            MessageCommandQueue.Enqueue(command);
        }
    }

    /// <summary>
    /// Gets a statement about whether the connection is already executing a command.
    /// </summary>
    public bool IsBusy => MessageCommandQueue.Count > 0;

    /// <summary>
    /// Enforce clear the message queue.
    /// </summary>
    public void EnforceClear()
    {
        // The field is given a new queue instead of being emptied; callers holding the old queue
        // keep its items.
        MessageCommandQueue = new ConcurrentQueue<IEsfmCommand>();
    }

    private void ProcessCommandQueue()
    {
        while (IsConnected)
        {
            if (CancellationToken.IsCancellationRequested)
            {
                // This exception ends the loop task; it is not caught by the handlers below.
                CancellationToken.ThrowIfCancellationRequested();
            }
            if (MessageCommandQueue.TryDequeue(out var command))
            {
                try
                {
                    lock (LockObject)
                    {
                        Send(command.Payload);
                        // WaitTime gives the device time to answer before Receive reads what is
                        // already buffered, and not a full frame.
                        Thread.Sleep(WaitTime);
                        var receivedRawBytes = Receive();
                        // An empty read counts as a broken connection, so a reply slower than
                        // WaitTime also closes the port.
                        if (IsConnectionBroken(receivedRawBytes))
                        {
                            Close();
                            OnClosed();
                            OnConnectionBroken();
                            break;
                        }
                        // Byte 1 of the reply must echo byte 1 of the sent payload.
                        if (!ResponseCodeCheck(command.Payload[1], receivedRawBytes[1]))
                        {
                            command.DoError(ErrorCode.InvalidResponse);
                            // Continue skips the final 20 ms sleep, so the next command is taken
                            // at once.
                            continue;
                        }
                        if (!Crc16.CheckCrc(receivedRawBytes))
                        {
                            command.DoError(ErrorCode.CrcInvalid);
                            continue;
                        }
                        // The two header bytes and two trailing bytes are removed; for example, a
                        // 9-byte reply gives 5 data bytes.
                        var receivedBytes = GetDataBytesFromReceivedData(receivedRawBytes);
                        command.DoReceived(receivedBytes);
                    }
                }
                catch (TimeoutException ex)
                {
                    command.DoError(ErrorCode.CommunicationTimeout, ex);
                }
                catch (Exception ex)
                {
                    command.DoError(ErrorCode.CommunicationUnknown, ex);
                }
            }
            // This sleep keeps the loop from spinning while the queue is empty.
            Thread.Sleep(20);
        }
    }

    private static bool IsConnectionBroken(byte[] receivedBytes) => receivedBytes.Length == 0;

    private static byte[] GetDataBytesFromReceivedData(byte[] receivedBytes)
    {
        // A reply shorter than 4 bytes makes the length negative and throws, which is reported as
        // CommunicationUnknown.
        var result = new byte[receivedBytes.Length - 4];
        Array.Copy(receivedBytes, 2, result, 0, receivedBytes.Length - 4);
        return result;
    }

    private static bool ResponseCodeCheck(byte sentFunctionCode, byte receivedFunctionCode)
    {
        if (sentFunctionCode != receivedFunctionCode)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends value data through serial interface.
    /// </summary>
    /// <param name="payloadData">bytes to send</param>
    protected virtual void Send(byte[] payloadData)
    {
        var sendBytes = Crc16.GetCrc(payloadData);
        // Buffers are discarded so that leftover bytes are not read as part of this reply.
        SerialPort.DiscardBuffers();
        SerialPort.Write(sendBytes, 0, sendBytes.Length);
    }

    /// <summary>
    /// Receives value data through serial interface. 
    /// </summary>
    /// <returns>byte array, which was received through serial port</returns>
    protected virtual byte[] Receive()
    {
        // BytesToRead is read once; bytes that arrive after the buffer is sized stay in the port
        // buffer.
        var buffer = new byte[SerialPort.BytesToRead];
        SerialPort.Read(buffer, 0, buffer.Length);
        return buffer;
    }

    protected void OnOpened()
    {
        Connected?.Invoke(this, new EventArgs());
    }

    protected void OnClosed()
    {
        Disconnected?.Invoke(this, new EventArgs());
    }

    protected void OnConnectionBroken()
    {
        ConnectionBroken?.Invoke(this, new EventArgs());
    }
    private ISerialPort CreateSerialPort(Action<ConnectionOptions> options)
    {
        var defaultOptions = new ConnectionOptions
        {
            BaudRate = 38400,
            ComPort = "COM1",
            DataBits = 8,
            Parity = System.IO.Ports.Parity.None,
            StopBits = System.IO.Ports.StopBits.One,
            Timeout = 5000,
            WaitTime = 500
        };
        // The caller changes the defaults in place; any field left unset keeps its default value.
        options?.Invoke(defaultOptions);
        var result = SerialPortFactory.Create(defaultOptions);
        // WaitTime is static, so the last connection opened sets the reply delay for every
        // instance; the default is 500.
        WaitTime = defaultOptions.WaitTime;
        return result;
    }
}
