/*
 * Wraps an IDefaultTcpClient as an OPC array item with an id, host, port and timeouts. Configure
 * must run before Connect, which otherwise throws MissingConfigurationException. Sends encode
 * strings through EncodingMapper using the Encoding property. Receives either read byte by byte
 * until a terminator appears or the time runs out, or do one read of up to a requested count. Both
 * receive methods first wait for data on the shared ReceiveStopwatch and return an empty result if
 * none arrives within ReceiveTimeoutInMilliseconds.
 */
using Norlerex.Smart.WebApi.Infrastructure.Exceptions.Configuration;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Models;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp;

public class TcpClient : IDisposable, IOpcArrayItem
{
    /// <summary>
    /// Set by whichever constructor runs; the parameterless one creates a DefaultTcpClient
    /// directly.
    /// </summary>
    private IDefaultTcpClient InternalTcpClient;

    /// <summary>
    /// ConnectStopwatch times the polling in Connect.
    /// </summary>
    private readonly Stopwatch ConnectStopwatch = new Stopwatch();
    /// <summary>
    /// ReceiveStopwatch is shared by both receive methods and by
    /// DataGotAvailableWithinTimeoutLimits, which only reads its elapsed time, so callers must
    /// reset and start it before calling that helper.
    /// </summary>
    private readonly Stopwatch ReceiveStopwatch = new Stopwatch();
    private readonly EncodingMapper EncodingMapper = new EncodingMapper();
    /// <summary>
    /// Clamped to zero or more by Configure. A value of zero means Connect does not poll at all
    /// after the connect call.
    /// </summary>
    private int ConnectionTimeoutInMilliseconds;
    /// <summary>
    /// Only Configure sets this, and only Connect checks it.
    /// </summary>
    private bool IsConfigured;

    /// <summary>
    /// Leaves Id at 0 and the client unconfigured.
    /// </summary>
    public TcpClient()
    {
        InternalTcpClient = new DefaultTcpClient();
    }

    public TcpClient(IDefaultTcpClient client, int clientId)
    {
        SetIdAndInternalClient(client, clientId);
    }

    public TcpClient(string hostAddress, int portNumber, int connectionTimeoutInMilliseconds, IDefaultTcpClient client, int clientId)
    {
        SetIdAndInternalClient(client, clientId);
        Configure(hostAddress, portNumber, connectionTimeoutInMilliseconds);
    }

    private void SetIdAndInternalClient(IDefaultTcpClient client, int clientId)
    {
        Id = clientId;
        InternalTcpClient = client;
    }

    public void Configure(string hostAddress, int portNumber, int connectionTimeoutInMilliseconds)
    {
        HostAddress = hostAddress;
        PortNumber = portNumber;
        // A negative timeout becomes 0; for example, -500 gives 0. The one value drives the
        // connect wait and both socket timeouts.
        ConnectionTimeoutInMilliseconds = connectionTimeoutInMilliseconds < 0 ? 0 : connectionTimeoutInMilliseconds;
        InternalTcpClient.SendTimeoutInMilliseconds = ConnectionTimeoutInMilliseconds;
        InternalTcpClient.ReceiveTimeoutInMilliseconds = ConnectionTimeoutInMilliseconds;
        IsConfigured = true;
    }

    public int Id { get; private set; }

    public string HostAddress { get; private set; }

    public int PortNumber { get; private set; }

    [OpcAutoUpdate]
    public bool IsConnected => InternalTcpClient.Connected;

    public bool AutoReconnectActive
    {
        get
        {
            return InternalTcpClient.AutoReconnectActive;
        }
        set
        {
            InternalTcpClient.AutoReconnectActive = value;
        }
    }

    public int SendTimeOutInMilliseconds
    {
        get
        {
            return InternalTcpClient.SendTimeoutInMilliseconds;
        }
        set
        {
            // Negative values are stored as 0.
            InternalTcpClient.SendTimeoutInMilliseconds = value < 0 ? 0 : value;
        }
    }

    public int ReceiveTimeoutInMilliseconds
    {
        get
        {
            return InternalTcpClient.ReceiveTimeoutInMilliseconds;
        }
        set
        {
            InternalTcpClient.ReceiveTimeoutInMilliseconds = value < 0 ? 0 : value;
        }
    }

    public Encoding Encoding { get; set; }

    public void SendString(string message)
    {
        var stream = InternalTcpClient.GetStream();
        // Encodes the whole message at once and writes it in a single call.
        byte[] send = EncodingMapper.GetEncodingFromEncodingEnum(Encoding).GetBytes(message);
        stream.Write(send, 0, send.Length);
    }

    public void SendByte(byte[] message)
    {
        var stream = InternalTcpClient.GetStream();
        stream.Write(message, 0, message.Length);
    }

    public TcpReceiveReturnValue ReceiveUntil(string receiveUntilThisStringIsReceived, bool shouldMatchCaseSensitive = true)
    {
        var stream = InternalTcpClient.GetStream();
        StringComparison comparison = GetComparison(shouldMatchCaseSensitive);

        // Bytes are read one at a time; the decoder keeps partial characters between reads, so a
        // character made of several bytes is decoded once all its bytes are there.
        var receivedByte = new byte[1];
        Decoder decoder = EncodingMapper.GetEncodingFromEncodingEnum(Encoding).GetDecoder();
        StringBuilder receivedString = new();
        ReceiveStopwatch.Reset();
        ReceiveStopwatch.Start();

        // The first wait runs only when nothing is buffered yet.
        if (!stream.DataAvailable)
        {
            bool dataAvailable = DataGotAvailableWithinTimeoutLimits(stream);
            if (!dataAvailable)
            {
                ReceiveStopwatch.Stop();
                return new TcpReceiveReturnValue();
            }
            // Restarts the clock once data arrives, so the full timeout applies to the read loop
            // rather than to the wait before it.
            ReceiveStopwatch.Reset();
            ReceiveStopwatch.Start();
        }


        // The loop ends when the collected text contains the terminator under the chosen
        // comparison, or when elapsed time reaches ReceiveTimeoutInMilliseconds. A timeout returns
        // whatever was collected, without an error. Because the check follows each pass, an empty
        // terminator ends the loop after the first pass.
        do
        {
            // While no byte is buffered, the loop sleeps 10 ms. The continue jumps to the loop
            // condition, so the timeout is still checked.
            if (!stream.DataAvailable)
            {
                Thread.Sleep(10);
                continue;
            }

            int readBytes = stream.Read(receivedByte, 0, receivedByte.Length);
            // The count can be 0 while a character made of several bytes is still incomplete.
            var decodedChars = new char[decoder.GetCharCount(receivedByte, 0, readBytes)];
            decoder.GetChars(receivedByte, 0, readBytes, decodedChars, 0);
            string partialResult = new string(decodedChars);
            receivedString.AppendFormat(CultureInfo.InvariantCulture, "{0}", partialResult);

        } while (!receivedString.ToString().Contains(receiveUntilThisStringIsReceived, comparison) && ReceiveStopwatch.ElapsedMilliseconds < ReceiveTimeoutInMilliseconds);

        ReceiveStopwatch.Stop();

        // The raw bytes are re-encoded from the decoded text, so they can differ from the bytes
        // read if those did not decode cleanly.
        return new TcpReceiveReturnValue
        {
            ServerResponse = receivedString.ToString(),
            ServerResponseRaw = EncodingMapper.GetEncodingFromEncodingEnum(Encoding).GetBytes(receivedString.ToString())
        };
    }

    public TcpReceiveReturnValue ReceiveCountOfCharacters(int countOfCharactersToReceive)
    {
        // A count of zero or less throws before the stream is touched.
        if (!(countOfCharactersToReceive > 0))
            throw new ArgumentException("Count of characters to receive must be greater than 0");
        var stream = InternalTcpClient.GetStream();
        // The buffer is sized to the requested count, even though one read may return fewer bytes.
        var receivedByte = new byte[countOfCharactersToReceive];

        if (!stream.DataAvailable)
        {
            // The stopwatch is reset here only when a wait is needed.
            ReceiveStopwatch.Reset();
            ReceiveStopwatch.Start();
            bool dataAvailable = DataGotAvailableWithinTimeoutLimits(stream);
            ReceiveStopwatch.Stop();
            if (!dataAvailable)
                return new TcpReceiveReturnValue();
        }

        // Makes a single read, not a loop. If 10 bytes are asked for and 4 arrive, the text
        // decodes those 4, while the raw array stays 10 long with 6 trailing zero bytes.
        int readBytes = stream.Read(receivedByte, 0, countOfCharactersToReceive);
        var encoding = EncodingMapper.GetEncodingFromEncodingEnum(Encoding);
        string partialResult = encoding.GetString(receivedByte, 0, readBytes);

        return new TcpReceiveReturnValue
        {
            ServerResponse = partialResult,
            ServerResponseRaw = receivedByte
        };
    }

    public void Connect()
    {
        // Throws before any socket work if Configure has not run.
        CheckIsConfigured();

        ConnectStopwatch.Reset();
        ConnectStopwatch.Start();
        // With DefaultTcpClient this call already blocks until the socket connects or throws. The
        // loop then polls Connected every 100 ms until it is true or the timeout passes.
        InternalTcpClient.Connect(HostAddress, PortNumber);

        while (ConnectStopwatch.ElapsedMilliseconds < ConnectionTimeoutInMilliseconds && !InternalTcpClient.Connected)
        {
            Thread.Sleep(100);
        }

        ConnectStopwatch.Stop();

        // If the client is still not connected after the wait, this throws TimeoutException.
        if (!InternalTcpClient.Connected)
            throw new TimeoutException("TcpClient was not able to connect.");
    }

    private static StringComparison GetComparison(bool shouldMatchCaseSensitive)
    {
        // Both choices compare with the invariant culture; only case sensitivity changes.
        return shouldMatchCaseSensitive ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;
    }

    private void CheckIsConfigured()
    {
        if (!IsConfigured)
            throw new MissingConfigurationException("TCP/IP client is not configured. Please call 'Configure' method before using any other method.");
    }
    /// <summary>
    /// Polls every 100 ms. It returns true only if data is present while the caller-started
    /// ReceiveStopwatch is still under the receive timeout.
    /// </summary>
    private bool DataGotAvailableWithinTimeoutLimits(IDefaultNetworkStream networkStream)
    {
        while (ReceiveStopwatch.ElapsedMilliseconds < ReceiveTimeoutInMilliseconds && !networkStream.DataAvailable)
        {
            Thread.Sleep(100);
        }
        if (ReceiveStopwatch.ElapsedMilliseconds < ReceiveTimeoutInMilliseconds && networkStream.DataAvailable)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Disconnect()
    {
        // With DefaultTcpClient, Close clears ShouldBeConnected, so no background reconnect
        // revives the socket. The next Connect then builds a fresh one.
        InternalTcpClient?.Close();
    }

    // Dispose pattern, because this class has a IDefaultTcpClient field.
    private bool Disposed = false;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag makes later calls do nothing; the internal client is disposed only on the explicit
    /// path.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!Disposed)
        {
            if (disposing)
                InternalTcpClient?.Dispose();
            Disposed = true;
        }
    }
}
