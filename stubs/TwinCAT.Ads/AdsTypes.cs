// Stand-in for the TwinCAT.Ads package (not served by any registry): the ADS value types the DCON server uses.
using System;
using System.Globalization;
using System.Linq;

namespace TwinCAT.Ads
{
    /// <summary>ADS return codes (numbers as the ADS protocol defines them); the server passes any code through.</summary>
    public enum AdsErrorCode
    {
        NoError = 0,
        TargetMachineNotFound = 7,
        DeviceServiceNotSupported = 0x701,
        ClientPortNotOpen = 0x748,
    }

    public enum AdsState : short
    {
        Run = 5,
    }

    public enum AdsTransMode
    {
        NoTrans = 0, ClientCycle = 1, ClientOnChange = 2, Cyclic = 3, OnChange = 4, CyclicInContext = 5, OnChangeInContext = 6,
        Client1Req = 7,
    }

    public struct AdsVersion
    {
        public byte Version;
        public byte Revision;
        public int Build;
    }

    /// <summary>Six-byte AMS net id, written as "a.b.c.d.e.f".</summary>
    public sealed class AmsNetId
    {
        public AmsNetId(byte[] bytes) { Bytes = bytes.Take(6).ToArray(); }

        public byte[] Bytes { get; }

        public static AmsNetId Parse(string text) =>
            new AmsNetId(text.Split('.').Select(p => byte.Parse(p, CultureInfo.InvariantCulture)).ToArray());

        public override string ToString() => string.Join(".", Bytes);

        public override bool Equals(object obj) => obj is AmsNetId o && o.Bytes.SequenceEqual(Bytes);

        public override int GetHashCode() => BitConverter.ToInt32(Bytes, 0) ^ Bytes[4] ^ (Bytes[5] << 8);
    }

    /// <summary>AMS address: net id plus port.</summary>
    public sealed class AmsAddress
    {
        public AmsAddress(AmsNetId netId, int port) { NetId = netId; Port = port; }

        public AmsAddress(string netId, int port) : this(AmsNetId.Parse(netId), port) { }

        public AmsNetId NetId { get; }

        public int Port { get; }

        /// <summary>Reads "a.b.c.d.e.f:port"; without a port the port is 0.</summary>
        public static AmsAddress Parse(string text)
        {
            var parts = text.Split(':');
            return new AmsAddress(parts[0], parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0);
        }

        public override string ToString() => NetId + ":" + Port;

        public override bool Equals(object obj) => obj is AmsAddress o && o.Port == Port && o.NetId.Equals(NetId);

        public override int GetHashCode() => NetId.GetHashCode() ^ Port;
    }

    public sealed class TcAdsNotificationSample
    {
        public TcAdsNotificationSample(uint size) { SampleData = new byte[size]; }

        public uint NotificationHandle { get; set; }

        public byte[] SampleData { get; set; }
    }

    public sealed class TcAdsStampHeader
    {
        public TcAdsStampHeader(long timeStamp, uint samples)
        {
            TimeStamp = timeStamp;
            NotificationSamples = new TcAdsNotificationSample[samples];
        }

        public long TimeStamp { get; }

        public TcAdsNotificationSample[] NotificationSamples { get; set; }
    }
}
