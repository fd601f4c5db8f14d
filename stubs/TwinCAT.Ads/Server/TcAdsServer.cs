// Stand-in for the TwinCAT.Ads package (ADS router of the PLC runtime, a host program that is not rebuilt):
// a TcAdsServer that takes AMS/TCP frames on 127.0.0.1 itself, turns the ADS requests into the Ads...Ind calls
// and sends the Ads...Res answers back to the connection the request came from.
// The TCP port is the setting ADS_ROUTER_PORT (environment variable), 48898 when it is not set.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TwinCAT.Ads.Server
{
    public delegate void AdsServerExceptionEventHandler(TcAdsServerExEventArgs e);

    public class TcAdsServerExEventArgs : EventArgs
    {
        public TcAdsServerExEventArgs(string message, Exception exception) { Message = message; Exception = exception; }

        public string Message { get; }

        public Exception Exception { get; }
    }

    public abstract class TcAdsServer : IDisposable
    {
        private const ushort FlagRequest = 0x0004, FlagResponse = 0x0005;
        private readonly ConcurrentDictionary<AmsAddress, Connection> Routes = new ConcurrentDictionary<AmsAddress, Connection>();
        private TcpListener Listener;

        protected TcAdsServer(ushort port, string name)
        {
            Name = name;
            Address = new AmsAddress("127.0.0.1.1.1", port);
        }

        protected TcAdsServer(string name) : this(0, name) { }

        public event AdsServerExceptionEventHandler AdsServerException;

        public string Name { get; }

        public AmsAddress Address { get; }

        public bool IsConnected => Listener != null;

        /// <summary>TCP port on 127.0.0.1 where this stand-in router takes AMS/TCP frames.</summary>
        public static int RouterPort =>
            int.TryParse(Environment.GetEnvironmentVariable("ADS_ROUTER_PORT"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var p) ? p : 48898;

        public void Connect()
        {
            if (IsConnected) return;
            var listener = new TcpListener(IPAddress.Loopback, RouterPort);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Raise("Connect: " + e.Message, e);
                return;
            }

            Listener = listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "ADS router accept" }.Start();
        }

        public void Disconnect()
        {
            var listener = Listener;
            Listener = null;
            listener?.Stop();
            foreach (var route in Routes.Values) route.Client.Close();
            Routes.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsConnected) Disconnect();
        }

        #region Indications (requests from clients)

        public abstract void AdsReadDeviceInfoInd(AmsAddress rAddr, uint invokeId);

        public abstract void AdsReadInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbLength);

        public abstract void AdsWriteInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbLength, byte[] data);

        public abstract void AdsReadStateInd(AmsAddress rAddr, uint invokeId);

        public abstract void AdsWriteControlInd(AmsAddress rAddr, uint invokeId, AdsState adsState, ushort deviceState, uint cbLength, byte[] pDeviceData);

        public abstract void AdsAddDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbLength, AdsTransMode transMode, uint maxDelay, uint cycleTime);

        public abstract void AdsDelDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint hNotification);

        public abstract void AdsDeviceNotificationInd(AmsAddress rAddr, uint invokeId, uint numStapHeaders, TcAdsStampHeader[] stampHeaders);

        public abstract void AdsReadWriteInd(AmsAddress rAddr, uint invokeId, uint indexGroup, uint indexOffset, uint cbReadLength, uint cbWriteLength, byte[] data);

        #endregion

        #region Responses

        public AdsErrorCode AdsReadDeviceInfoRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, string name, AdsVersion version) =>
            Send(rAddr, 1, FlagResponse, invokeId, w =>
            {
                w.Write((uint)result);
                w.Write(version.Version);
                w.Write(version.Revision);
                w.Write((ushort)version.Build);
                var bytes = new byte[16];
                Encoding.ASCII.GetBytes(name ?? "", 0, Math.Min((name ?? "").Length, 16), bytes, 0);
                w.Write(bytes);
            });

        public AdsErrorCode AdsReadRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, uint cbLength, byte[] data) =>
            Send(rAddr, 2, FlagResponse, invokeId, w => WriteData(w, result, cbLength, data));

        public AdsErrorCode AdsWriteRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result) =>
            Send(rAddr, 3, FlagResponse, invokeId, w => w.Write((uint)result));

        public AdsErrorCode AdsReadStateRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, AdsState adsState, ushort deviceState) =>
            Send(rAddr, 4, FlagResponse, invokeId, w =>
            {
                w.Write((uint)result);
                w.Write((ushort)adsState);
                w.Write(deviceState);
            });

        public AdsErrorCode AdsWriteControlRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result) =>
            Send(rAddr, 5, FlagResponse, invokeId, w => w.Write((uint)result));

        public AdsErrorCode AdsAddDeviceNotificationRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, uint handle) =>
            Send(rAddr, 6, FlagResponse, invokeId, w =>
            {
                w.Write((uint)result);
                w.Write(handle);
            });

        public AdsErrorCode AdsDelDeviceNotificationRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result) =>
            Send(rAddr, 7, FlagResponse, invokeId, w => w.Write((uint)result));

        public AdsErrorCode AdsReadWriteRes(AmsAddress rAddr, uint invokeId, AdsErrorCode result, uint cbLength, byte[] data) =>
            Send(rAddr, 9, FlagResponse, invokeId, w => WriteData(w, result, cbLength, data));

        /// <summary>Sends a device notification (command 8) to a client.</summary>
        public AdsErrorCode AdsDeviceNotificationReq(AmsAddress rAddr, uint invokeId, uint numStampHeaders, TcAdsStampHeader[] stampHeaders) =>
            Send(rAddr, 8, FlagRequest, invokeId, w =>
            {
                var body = new MemoryStream();
                var bodyWriter = new BinaryWriter(body);
                bodyWriter.Write(numStampHeaders);
                foreach (var stamp in stampHeaders)
                {
                    bodyWriter.Write(stamp.TimeStamp);
                    bodyWriter.Write((uint)stamp.NotificationSamples.Length);
                    foreach (var sample in stamp.NotificationSamples)
                    {
                        bodyWriter.Write(sample.NotificationHandle);
                        bodyWriter.Write((uint)sample.SampleData.Length);
                        bodyWriter.Write(sample.SampleData);
                    }
                }

                w.Write((uint)body.Length);
                w.Write(body.ToArray());
            });

        private static void WriteData(BinaryWriter w, AdsErrorCode result, uint cbLength, byte[] data)
        {
            var length = data == null ? 0 : Math.Min(cbLength, (uint)data.Length);
            w.Write((uint)result);
            w.Write(length);
            if (length > 0) w.Write(data, 0, (int)length);
        }

        #endregion

        #region AMS/TCP transport

        private sealed class Connection
        {
            public Connection(TcpClient client) { Client = client; Stream = client.GetStream(); }

            public TcpClient Client { get; }

            public NetworkStream Stream { get; }
        }

        private AdsErrorCode Send(AmsAddress target, ushort command, ushort flags, uint invokeId, Action<BinaryWriter> writeBody)
        {
            if (!IsConnected) return AdsErrorCode.ClientPortNotOpen;
            if (target == null || !Routes.TryGetValue(target, out var connection)) return AdsErrorCode.TargetMachineNotFound;

            var body = new MemoryStream();
            writeBody(new BinaryWriter(body));
            var frame = new MemoryStream();
            var w = new BinaryWriter(frame);
            w.Write((ushort)0);
            w.Write((uint)(32 + body.Length));
            w.Write(target.NetId.Bytes);
            w.Write((ushort)target.Port);
            w.Write(Address.NetId.Bytes);
            w.Write((ushort)Address.Port);
            w.Write(command);
            w.Write(flags);
            w.Write((uint)body.Length);
            w.Write(0u);
            w.Write(invokeId);
            w.Write(body.ToArray());
            try
            {
                lock (connection)
                {
                    connection.Stream.Write(frame.ToArray(), 0, (int)frame.Length);
                }
            }
            catch (Exception e)
            {
                Raise("Send: " + e.Message, e);
                return AdsErrorCode.ClientPortNotOpen;
            }

            return AdsErrorCode.NoError;
        }

        private void AcceptLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => ReceiveLoop(new Connection(client))) { IsBackground = true, Name = "ADS router connection" }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void ReceiveLoop(Connection connection)
        {
            using (connection.Client)
            {
                var reader = new BinaryReader(connection.Stream);
                try
                {
                    while (IsConnected)
                    {
                        reader.ReadUInt16();
                        var frame = reader.ReadBytes((int)reader.ReadUInt32());
                        if (frame.Length < 32) return;
                        Dispatch(connection, frame);
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void Dispatch(Connection connection, byte[] frame)
        {
            var r = new BinaryReader(new MemoryStream(frame));
            r.ReadBytes(8); // target net id and port: this router serves one server
            var source = new AmsAddress(new AmsNetId(r.ReadBytes(6)), r.ReadUInt16());
            var command = r.ReadUInt16();
            var flags = r.ReadUInt16();
            r.ReadUInt32(); // data length
            r.ReadUInt32(); // error code
            var invokeId = r.ReadUInt32();
            if (flags == FlagResponse) return;

            Routes[source] = connection;
            try
            {
                switch (command)
                {
                    case 1:
                        AdsReadDeviceInfoInd(source, invokeId);
                        break;
                    case 2:
                        AdsReadInd(source, invokeId, r.ReadUInt32(), r.ReadUInt32(), r.ReadUInt32());
                        break;
                    case 3:
                    {
                        uint group = r.ReadUInt32(), offset = r.ReadUInt32(), length = r.ReadUInt32();
                        AdsWriteInd(source, invokeId, group, offset, length, r.ReadBytes((int)length));
                        break;
                    }
                    case 4:
                        AdsReadStateInd(source, invokeId);
                        break;
                    case 5:
                    {
                        var state = (AdsState)r.ReadUInt16();
                        ushort deviceState = r.ReadUInt16();
                        var length = r.ReadUInt32();
                        AdsWriteControlInd(source, invokeId, state, deviceState, length, r.ReadBytes((int)length));
                        break;
                    }
                    case 6:
                        AdsAddDeviceNotificationInd(source, invokeId, r.ReadUInt32(), r.ReadUInt32(), r.ReadUInt32(),
                            (AdsTransMode)r.ReadUInt32(), r.ReadUInt32(), r.ReadUInt32());
                        break;
                    case 7:
                        AdsDelDeviceNotificationInd(source, invokeId, r.ReadUInt32());
                        break;
                    case 8:
                    {
                        r.ReadUInt32();
                        var stamps = new TcAdsStampHeader[r.ReadUInt32()];
                        for (var i = 0; i < stamps.Length; i++)
                        {
                            stamps[i] = new TcAdsStampHeader(r.ReadInt64(), r.ReadUInt32());
                            for (var j = 0; j < stamps[i].NotificationSamples.Length; j++)
                            {
                                var handle = r.ReadUInt32();
                                var size = r.ReadUInt32();
                                stamps[i].NotificationSamples[j] = new TcAdsNotificationSample(size) { NotificationHandle = handle, SampleData = r.ReadBytes((int)size) };
                            }
                        }

                        AdsDeviceNotificationInd(source, invokeId, (uint)stamps.Length, stamps);
                        break;
                    }
                    case 9:
                    {
                        uint group = r.ReadUInt32(), offset = r.ReadUInt32(), readLength = r.ReadUInt32(), writeLength = r.ReadUInt32();
                        AdsReadWriteInd(source, invokeId, group, offset, readLength, writeLength, r.ReadBytes((int)writeLength));
                        break;
                    }
                    default:
                        Send(source, command, FlagResponse, invokeId, w => w.Write((uint)AdsErrorCode.DeviceServiceNotSupported));
                        break;
                }
            }
            catch (Exception e)
            {
                Raise("Request " + command + " failed: " + e.Message, e);
            }
        }

        private void Raise(string message, Exception exception) =>
            AdsServerException?.Invoke(new TcAdsServerExEventArgs(message, exception));

        #endregion
    }
}
