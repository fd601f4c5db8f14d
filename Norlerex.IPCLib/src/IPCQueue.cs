using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Norlerex.IPCLib
{
    /// <summary>
    ///     A Tcp/Ip sockets class that implements the ADS-IPC server interface
    /// </summary>
    public sealed class IPCQueue : IDisposable
    {
        /// <summary>
        /// The receive buffer takes up to 1500 bytes a read; Send drops messages larger than this.
        /// </summary>
        private byte[] _Buffer = new byte[1500];
        /// <summary>The start of a message whose rest has not arrived yet.</summary>
        private byte[] Pending = new byte[0];
        private readonly object BufferLock = new object();

        /// <summary>
        ///     A send timeout value that may be used by the client
        /// </summary>
        public static readonly TimeSpan SendTimeout = new TimeSpan(0, 0, 5);

        /// <summary>
        ///     A static instance of the client's local host IP address
        /// </summary>
        private static readonly IPAddress LocalHostIp = IPAddress.Parse("127.0.0.1");

        /// <summary>
        /// StartClient connects here, so both ends must use loopback on the same derived port.
        /// </summary>
        private readonly IPAddress LocalIpAddress = IPAddress.Parse("127.0.0.1");

        private TcpClient TcClient;
        private readonly TcpListener TcListen;

        /// <summary>
        ///     A class constructor
        /// </summary>
        /// <param name="port">The tcp/ip port to bind the queue to</param>
        public IPCQueue(ushort port) : this(port, false)
        {
        }

        /// <summary>
        ///     A class constructor
        /// </summary>
        /// <param name="port">The tcp/ip port to bind the queue to</param>
        /// <param name="startServer">
        ///     When true, it explicitly starts a Tcp Server that listens for client connections; otherwise it
        ///     connects to a remote Tcp server at the specified port
        /// </param>
        public IPCQueue(ushort port, bool startServer)
        {
            try
            {
                // The port is offset so callers pass a small index; for example port 5 gives
                // 19005. Values above 46535 overflow ushort and wrap to a low port.
                Port = (ushort) (19000 + port);
                IsConnected = false;

                if (startServer)
                {
                    TcListen = new TcpListener(LocalHostIp, Port);
                    TcListen.Start();
                    // Only one connection is accepted; AcceptConnection stops the listener after
                    // the first client.
                    TcListen.Server.BeginAccept(AcceptConnection, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("IPC listener failed to start on port " + Port + ": " + ex.Message);
                // Before any client exists TcClient is null, so a listener failure is reported as
                // a closed connection, though subscribers cannot have attached yet inside the
                // constructor.
                if (TcClient?.Client == null || !TcClient.Client.Connected)
                {
                    ConnectionClosed?.Invoke();
                }
            }
        }

        private byte[] Buffer
        {
            get
            {
                lock (BufferLock)
                {
                    return _Buffer;
                }
            }
            set
            {
                lock (BufferLock)
                {
                    _Buffer = value;
                }
            }
        }

        public bool IsConnected { get; private set; }
        public ushort Port { get; }

        /// <summary>
        ///     Starts a tcp client
        /// </summary>
        public void StartClient()
        {
            var srvr = new IPEndPoint(LocalIpAddress, Port);

            TcClient = new TcpClient
            {
                ReceiveBufferSize = 1500,
                SendBufferSize = 1500
            };

            // Up to 30 failed connect attempts are made with a short pause between them; after that
            // StartRead runs anyway and reports closure if the socket never connected.
            var retry = 30;

            while (retry > 0 && !TcClient.Connected)
            {
                try
                {
                    TcClient.Connect(srvr);
                }
                catch
                {
                    retry--;
                    Thread.Sleep(100);
                }
            }


            StartRead();
        }

        /// <summary>
        ///     Accepts connections from Tcp clients on the specified port
        ///     and sets up a Tcp read operation by calling StartRead.
        /// </summary>
        /// <param name="ar"></param>
        /// <remarks>This method utilizes Tcp Async</remarks>
        private void AcceptConnection(IAsyncResult ar)
        {
            try
            {
                var sock = TcListen.Server.EndAccept(ar);
                TcClient = new TcpClient
                {
                    Client = sock,
                    ReceiveBufferSize = 1500,
                    SendBufferSize = 1500
                };
                // Stopping the listener frees the port, so a second process cannot attach while
                // this link is open.
                TcListen.Stop();

                StartRead();
            }
            catch (Exception)
            {
                if (TcClient?.Client == null || !TcClient.Client.Connected)
                {
                    ConnectionClosed?.Invoke();
                }
            }
        }

        /// <summary>
        ///     Starts a data read operation
        /// </summary>
        public void StartRead()
        {
            try
            {
                // IsConnected is set before the receive is posted and is not reset if BeginReceive
                // throws.
                IsConnected = true;
                TcClient.Client.BeginReceive(Buffer, 0, Buffer.Length, SocketFlags.None,
                    OnReadComplete, null);
            }
            catch (Exception)
            {
                if (TcClient?.Client == null || !TcClient.Client.Connected)
                {
                    ConnectionClosed?.Invoke();
                }
            }
        }

        /// <summary>
        ///     Completes a data read operation, raises the Recieved event with the
        ///     deserialized data and starts the next read operation.
        /// </summary>
        /// <param name="ar"></param>
        private void OnReadComplete(IAsyncResult ar)
        {
            try
            {
                var bytesRead = TcClient.Client.EndReceive(ar);
                // The bytes of a message that the previous read cut off come first.
                var received = new byte[Pending.Length + bytesRead];
                Array.Copy(Pending, received, Pending.Length);
                Array.Copy(Buffer, 0, received, Pending.Length, bytesRead);

                // A zero-byte read means the peer closed the socket gracefully.
                if (bytesRead > 0)
                {
                    // Messages sent back to back can arrive in one read: each is handed on, and
                    // an unfinished last one waits for the next read.
                    // Handlers run on the socket callback thread, and the next read is not posted
                    // until they return.
                    var done = 0;
                    using (var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(received), System.Text.Encoding.UTF8))
                    {
                        while (done < received.Length)
                        {
                            try { reader.ReadString(); reader.ReadString(); }
                            catch (System.IO.EndOfStreamException) { break; }
                            var messageBytes = new byte[reader.BaseStream.Position - done];
                            Array.Copy(received, done, messageBytes, 0, messageBytes.Length);
                            done = (int)reader.BaseStream.Position;
                            Recieved?.Invoke(ObjectSerializer.ToObject(messageBytes));
                        }
                    }

                    Pending = new byte[received.Length - done];
                    Array.Copy(received, done, Pending, 0, Pending.Length);
                }
                else
                {
                    CloseConnection();
                    return;
                }

                // If deserialization or a handler throws, the catch below swallows it and no
                // further read is posted, so the link stops receiving without raising
                // ConnectionClosed.
                StartRead();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Sends data to the remote server specified at port
        /// </summary>
        /// <param name="msg">the data to be transmitted</param>
        /// <param name="ts">A TimeSpan value that indicates the send timeout</param>
        /// <remarks>This method utilizes Tcp Async</remarks>
        public void Send(object msg, TimeSpan ts)
        {
            try
            {
                TcClient.NoDelay = true;
                // Converts the TimeSpan to the millisecond integer the socket expects; for example
                // 5 seconds gives 5000.
                TcClient.SendTimeout = Convert.ToInt32(ts.TotalMilliseconds);

                byte[] bbuffer = ObjectSerializer.ToByteArray(msg);

                // Messages above 1500 bytes would not fit the peer's receive buffer, so they are
                // not sent and are logged instead.
                if (bbuffer != null && bbuffer.Length <= 1500)
                {
                    TcClient.Client.Send(bbuffer, SocketFlags.None);
                }
                else if (bbuffer == null || bbuffer.Length <= 1500)
                {
                    // This branch is reached only when serialization returned null.
                    Console.WriteLine("IPC.Send data is NULL. Nothing sent...");
                }
                else
                {
                    Console.WriteLine("IPC.Send data exceeds 1500 bytes. Nothing sent...");
                }
            }
            catch (Exception)
            {
                if (TcClient != null && (!TcClient.Client.Connected && ConnectionClosed != null))
                {
                    ConnectionClosed();
                }
            }
        }

        public void CloseConnection()
        {
            // Returning early when already closed keeps ConnectionClosed from being raised twice.
            if (TcClient?.Client == null || !TcClient.Client.Connected)
            {
                return;
            }

            TcClient.Client.Close();
            IsConnected = false;
            ConnectionClosed?.Invoke();
        }

        #region IDisposable helpers

        public void Dispose()
        {
            TcClient?.Dispose();
        }

        #endregion

        /// <summary>
        ///     Occurs when the queue recieves a complete data transmission
        /// </summary>
        public event RecievedHandler Recieved;

        public event ConnectionClosedHandler ConnectionClosed;


        /// <summary>
        ///     A delegate to be used in conjunction with the Recieved event
        /// </summary>
        /// <param name="data">the recieved data</param>
        public delegate void RecievedHandler(object data);

        /// <summary>
        ///     A delegate to be used in conjunction with the ConnectionClosed event
        /// </summary>
        public delegate void ConnectionClosedHandler();
    }
}
