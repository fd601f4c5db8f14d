/*
 * Wraps System.Net.Sockets.TcpClient and remembers the host, port and timeouts, so that after
 * Close or Dispose the next connect call builds a fresh socket with the same settings.
 * ShouldBeConnected and InternalClientIsDisposed record the current intent. Connected probes the
 * socket and, on failure, schedules one background Reconnect at a time, guarded by
 * _ReconnectPending and ConnectionLock. Reconnect closes the socket and connects again to the
 * stored endpoint when AutoReconnectActive allows it.
 */
using System.Net.Sockets;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

public class DefaultTcpClient : IDefaultTcpClient, IDisposable
{
    private System.Net.Sockets.TcpClient InternalClient;
    /// <summary>
    /// Every connect method records the endpoint here, and Reconnect reuses it.
    /// </summary>
    private string Hostname;
    private int Port;
    /// <summary>
    /// Cached timeouts let SetTimeouts reapply them to a newly created socket.
    /// </summary>
    private int _ReceiveTimeoutInMilliseconds;
    private int _SendTimeoutInMilliseconds;
    /// <summary>
    /// Serializes the connection probe with Reconnect, so neither sees a socket the other is
    /// replacing.
    /// </summary>
    private readonly object ConnectionLock = new object();
    /// <summary>
    /// Holds 0 or 1. The probe sets it with CompareExchange, and Reconnect clears it when it
    /// finishes.
    /// </summary>
    private int _ReconnectPending;

    public bool AutoReconnectActive { get; set; } = true;

    public DefaultTcpClient()
    {
        InternalClient = new System.Net.Sockets.TcpClient();
    }

    /// <summary>
    /// Set by Close and Dispose, and cleared when a connect call creates a new socket.
    /// </summary>
    public bool InternalClientIsDisposed { get; private set; }

    /// <summary>
    /// Set once a connect succeeds or BeginConnect starts, and cleared by Close and Dispose. Probes
    /// and Reconnect do nothing while it is false.
    /// </summary>
    public bool ShouldBeConnected { get; private set; }

    public int Available => InternalClient.Available;

    public Socket Client
    {
        get
        {
            return InternalClient.Client;
        }
        set
        {
            InternalClient.Client = value;
        }
    }

    /// <summary>
    /// Not a plain flag: each read sends a zero-length probe on the socket and may start a reconnect.
    /// </summary>
    public bool Connected => CheckIfStillConnected();

    public bool ExclusiveAddressUse
    {
        get
        {
            return InternalClient.ExclusiveAddressUse;
        }
        set
        {
            InternalClient.ExclusiveAddressUse = value;
        }
    }

    public LingerOption LingerState
    {
        get
        {
            return InternalClient.LingerState;
        }
        set
        {
            InternalClient.LingerState = value;
        }
    }

    public bool NoDelay
    {
        get
        {
            return InternalClient.NoDelay;
        }
        set
        {
            InternalClient.NoDelay = value;
        }
    }

    public int ReceiveBufferSizeInByte
    {
        get
        {
            return InternalClient.ReceiveBufferSize;
        }
        set
        {
            InternalClient.ReceiveBufferSize = value;
        }
    }

    public int ReceiveTimeoutInMilliseconds
    {
        get
        {
            return _ReceiveTimeoutInMilliseconds;
        }
        set
        {
            _ReceiveTimeoutInMilliseconds = value;
            // Updates both the cached value and the live socket.
            InternalClient.ReceiveTimeout = value;
        }
    }

    public int SendBufferSizeInByte
    {
        get
        {
            return InternalClient.SendBufferSize;
        }
        set
        {
            InternalClient.SendBufferSize = value;
        }
    }

    public int SendTimeoutInMilliseconds
    {
        get
        {
            return _SendTimeoutInMilliseconds;
        }
        set
        {
            _SendTimeoutInMilliseconds = value;
            InternalClient.SendTimeout = value;
        }
    }

    public IAsyncResult BeginConnect(string host, int port, AsyncCallback requestCallback, object state)
    {
        Hostname = host;
        Port = port;
        // An open socket is reused. After Close or Dispose a new one is created and the cached
        // timeouts are applied to it.
        if (!InternalClientIsDisposed)
        {
            // Here ShouldBeConnected becomes true when the attempt starts, not when it completes.
            ShouldBeConnected = true;
            return InternalClient.BeginConnect(host, port, requestCallback, state);
        }

        InternalClient = new System.Net.Sockets.TcpClient();
        InternalClientIsDisposed = false;
        ShouldBeConnected = true;
        SetTimeouts();
        return InternalClient.BeginConnect(host, port, requestCallback, state);
    }

    public void Close()
    {
        // Marks the socket as gone so the next connect call replaces it. Clearing
        // ShouldBeConnected makes probes and Reconnect skip it.
        InternalClientIsDisposed = true;
        ShouldBeConnected = false;
        InternalClient.Close();
    }

    public void Connect(string hostname, int port)
    {
        Hostname = hostname;
        Port = port;

        if (!InternalClientIsDisposed)
        {
            // ShouldBeConnected changes only after Connect returns; if Connect throws, it keeps
            // its previous value.
            InternalClient.Connect(hostname, port);
            ShouldBeConnected = true;
            return;
        }

        InternalClient = new System.Net.Sockets.TcpClient();
        InternalClientIsDisposed = false;
        SetTimeouts();
        InternalClient.Connect(hostname, port);
        ShouldBeConnected = true;
    }

    public async Task ConnectAsync(string hostname, int port)
    {
        Hostname = hostname;
        Port = port;

        if (!InternalClientIsDisposed)
        {
            await InternalClient.ConnectAsync(hostname, port);
            ShouldBeConnected = true;
            return;
        }

        InternalClient = new System.Net.Sockets.TcpClient();
        InternalClientIsDisposed = false;
        SetTimeouts();
        await InternalClient.ConnectAsync(hostname, port);
        ShouldBeConnected = true;
    }

    // Dispose pattern, because this class has a TcpClient field.
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Sets the same flags as Close, so a later connect call creates a fresh socket. The
        // disposing argument is not consulted.
        InternalClientIsDisposed = true;
        ShouldBeConnected = false;
        InternalClient.Dispose();
    }

    public void EndConnect(IAsyncResult asyncResult)
    {
        InternalClient.EndConnect(asyncResult);
        ShouldBeConnected = true;
    }

    public IDefaultNetworkStream GetStream()
    {
        // Each call wraps the current socket's stream in a new wrapper. TcpClient.GetStream throws
        // if the socket is not connected.
        var networkStream = InternalClient.GetStream();
        return new DefaultNetworkStream(networkStream);
    }

    /// <summary>
    /// A non-blocking zero-length send that succeeds, or fails with WOULDBLOCK, counts as connected.
    /// Any other socket error counts as disconnected. No data reaches the peer. While a reconnect
    /// is pending, the check reports not connected.
    /// </summary>
    private bool CheckIfStillConnected()
    {
        // The pending flag is read without taking the lock, so a probe never waits behind a
        // running reconnect.
        if (Volatile.Read(ref _ReconnectPending) != 0)
            return false;

        lock (ConnectionLock)
        {
            if (InternalClientIsDisposed || !ShouldBeConnected)
            {
                return false;
            }

            // The previous blocking mode is saved so the temporary non-blocking switch can be
            // undone.
            bool previousClientSocketBlocking = InternalClient.Client.Blocking;

            try
            {
                var probe = new byte[1];

                InternalClient.Client.Blocking = false;
                // Sends zero bytes from the one-byte buffer.
                InternalClient.Client.Send(probe, 0, SocketFlags.None);
                return true; // is still connected
            }
            catch (SocketException ex)
            {
                // 10035 == WSAEWOULDBLOCK
                if (ex.NativeErrorCode.Equals(10035))
                    return true; // says it is still connected


                // try to auto reconnect in background, one at a time
                if (Interlocked.CompareExchange(ref _ReconnectPending, 1, 0) == 0)
                    Task.Run(Reconnect);

                // say it is not connected
                return false;
            }
            finally
            {
                // The blocking mode is put back only while the socket has not been closed.
                if (!InternalClientIsDisposed)
                    InternalClient.Client.Blocking = previousClientSocketBlocking;
            }
        }
    }

    /// <summary>
    /// Runs on a pool thread, under the connection lock. If the connect fails, ShouldBeConnected is
    /// set back to true, so the next Connected check tries again.
    /// </summary>
    private void Reconnect()
    {
        // Task.Run queues this while the probe still holds the lock, so it starts only after that
        // probe has returned.
        lock (ConnectionLock)
        {
            try
            {
                // If Close or Dispose ran after the probe, or auto-reconnect is off, this returns,
                // and the finally still clears the pending flag.
                if (InternalClientIsDisposed || !ShouldBeConnected || !AutoReconnectActive)
                    return;

                try
                {
                    // Close marks the socket disposed, so Connect creates a new socket with the
                    // cached timeouts before connecting.
                    Close();
                    Connect(Hostname, Port);
                }
                catch
                {
                    // By now Connect has already swapped in a new, unconnected socket. The next
                    // probe's send on it fails and schedules another attempt.
                    ShouldBeConnected = true;
                }
            }
            finally
            {
                // The flag is cleared on every path, so a later failed probe can schedule a new
                // attempt.
                Interlocked.Exchange(ref _ReconnectPending, 0);
            }
        }
    }

    private void SetTimeouts()
    {
        // Reads the cached values, so timeouts set before a reconnect carry over to the new
        // socket.
        InternalClient.ReceiveTimeout = ReceiveTimeoutInMilliseconds;
        InternalClient.SendTimeout = SendTimeoutInMilliseconds;
    }
}
