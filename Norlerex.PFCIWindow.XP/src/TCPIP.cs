/*
 * Wraps an AdvancedClient TCP connection to a device given an IP string and port. Connect parses
 * and connects on a background thread, logging failures instead of throwing, and success is
 * relayed through the Connected event. Reads poll the socket's Available count, either taking
 * whatever is buffered or waiting for an exact byte count, while writes send whole buffers, with
 * reads and writes each under their own lock. Dispose detaches the client handler and releases the
 * client.
 */
using System;
using System.Net.Sockets;
using Norlerex.Common;
using System.Threading;
using System.Net;

namespace Norlerex.ADS.PFCI
{
    //Bedienung des PFCi100
    //Protokoll ist siehe PFC-Serie Beschreibung
    internal sealed class TCPIP : IDisposable
    {
        #region Properties
        public string IP
        {
            get;
            set;
        }
        /// <summary>
        /// The value is kept as an int in _Port; the setter parses with Convert.ToInt32, so a
        /// non-numeric string throws FormatException and null gives 0.
        /// </summary>
        public string Port
        {
            get
            {
                return Convert.ToString(_Port);
            }
            set
            {
                _Port = Convert.ToInt32(value);
            }
        }
        #endregion Properties
        #region Variables
        internal AdvancedClient Client;
        #endregion Variables
        #region Fields
        /// <summary>
        /// Separate read and write locks let one read and one write run at the same time, while
        /// reads are serialised with other reads and writes with other writes.
        /// </summary>
        private readonly object LockObjectWrite = new object();
        private readonly object LockObjectRead = new object();
        private int _Port;
        private Thread connectionThread;
        private bool IsDisposed;
        #endregion
        public event _connected Connected;

        public delegate void _connected();
        public TCPIP(string ip, int port)
        {
            IP = ip;
            Port = Convert.ToString(port);
            Client = new AdvancedClient();
            Client.Connected += new AdvancedClient.ConnectedHandler(Client_connected);
        }
        /// <summary>
        /// verbindet die gesetzte IP und Port
        /// </summary>
        public void Connect()
        {
            // Each call starts a new thread and returns immediately, so callers learn of success
            // only through Connected.
            connectionThread = new Thread(TConnecting) { Name = "PFCi.TCPIP.Connecting" };
            connectionThread.Start();
        }
        private void TConnecting()
        {
            try
            {
                IPAddress address = IPAddress.Parse(IP);
                Client.Connect(address, _Port);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100.TCPIP.TConnecting->(" + IP + ":" + Port + ") " + ex.Message, LogMessageType.Error);
            }
        }
        private void Client_connected()
        {
            Connected?.Invoke();
        }
        /// <summary>
        /// alle Nachrichtenbytes werden empfangen, die da sind
        /// </summary>
        public byte[] ReadNet()
        {
            try
            {
                // When nothing is buffered this returns null, but after an exception it returns an
                // empty array, so callers have to check for both.
                if (Client.Client.Available > 0)
                {
                    byte[] buff = new byte[Client.Client.Available];
                    lock (LockObjectRead)
                    {
                        Client.Client.Receive(buff);
                    }
                    return buff;
                }
                else return null;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100.TCPIP.ReadNet->" + ex.Message, LogMessageType.Error);
            }
            return Array.Empty<byte>();
        }
        /// <summary>
        /// es werden die angeforderten Bytes empfangen, muss mindestens das Sendeecho (6 Byte) für TCP an Port 10001 sein
        /// </summary>
        public byte[] ReadNet(int count)
        {
            try
            {
                // A negative count throws here and, like any socket error, is logged and yields an
                // empty array; a count of 0 skips the loop and returns an empty buffer at once.
                byte[] buff = new byte[count];

                int cnt = 0;
                int received = 0;
                // Collects count bytes (at least the six-byte send echo), giving up after about 100
                // polls of 10 ms, roughly one second, without new data.
                lock (LockObjectRead)
                {
                    while (received < count)
                    {
                        int avail = Client.Client.Available;
                        if (avail > 0)
                        {
                            received += Client.Client.Receive(buff, received, Math.Min(avail, count - received), SocketFlags.None);
                            cnt = 0;
                            continue;
                        }
                        Thread.Sleep(10);
                        cnt++;
                        // On timeout, any bytes already received are dropped: if 4 of the 6 echo
                        // bytes arrive and then nothing more comes, the result is an empty array,
                        // not those 4 bytes.
                        if (cnt > 100) return new byte[0];
                    }
                }
                return buff;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PFCi100.TCPIP.ReadNet->" + ex.Message, LogMessageType.Error);
            }
            return new byte[0];
        }
        public void WriteNet(byte[] OutBuff)
        {
            lock (LockObjectWrite)
            {
                // The send buffer size is set to this message's length before each send;
                // exceptions from Send are not caught here and reach the caller.
                Client.SendBufferSize = OutBuff.Length;
                Client.Client.Send(OutBuff);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A second call to Dispose returns here. After the first call Client is null, so later
            // reads fall into their catch blocks while WriteNet throws.
            if (!disposing || IsDisposed)
                return;
            EventHanderRemover.ClearEventInvocations(this, "connected");
            Client.Connected -= new AdvancedClient.ConnectedHandler(Client_connected);
            Client.Dispose();
            Client = null;
            IsDisposed = true;
        }
    }
}
