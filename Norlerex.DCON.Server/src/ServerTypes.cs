using System;
using System.Linq;
using System.Security;
using System.Text;
using Norlerex.Common;
using TwinCAT.Ads;

namespace Norlerex.DCON.Server
{
    /// <summary>The server that hosts the devices.</summary>
    public interface IADSServer
    {
    }

    /// <summary>Licence data of a plug-in: its order number and product.</summary>
    public class NorlerexInfo
    {
        public uint OrderNumber { get; set; }

        public string OfficialName { get; set; }

        public int ProductNr { get; set; }
    }

    /// <summary>Shown in the slot view: where a device was created for and what it took.</summary>
    public class DeviceInformation
    {
        public DeviceInformation(byte[] creationData)
        {
            Address = new ConnectionInfo(creationData).HostAddress;
            Created = DateTime.Now;
        }

        public string Address { get; }

        public DateTime Created { get; }

        /// <summary>Memory growth while the device was built, in bytes.</summary>
        public long Memory { get; set; }
    }

    /// <summary>
    /// The create data of a device: "IP[:Port];user;pw" as a NUL-terminated string.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo(byte[] data)
        {
            var parts = Encoding.UTF8.GetString(data ?? new byte[0]).Trim0().Split(';');
            var host = parts[0].Split(':');
            HostAddress = host[0].Trim();
            Port = host.Length > 1 && int.TryParse(host[1], out var port) ? port : 80;
            Username = parts.Length > 1 ? parts[1] : string.Empty;
            Password = new SecureString();
            foreach (var c in parts.Length > 2 ? string.Join(";", parts.Skip(2)) : string.Empty)
            {
                Password.AppendChar(c);
            }

            Password.MakeReadOnly();
        }

        public string HostAddress { get; }

        public int Port { get; }

        public string Username { get; }

        public SecureString Password { get; }
    }

    /// <summary>A client's request for notifications, kept under its handle.</summary>
    public class NotificationRequestEntry
    {
        public NotificationRequestEntry(AmsAddress returnAddress, uint indexGroup, uint indexOffset, uint cbLength, AdsTransMode transMode, uint maxDelay, uint cycleTime)
        {
            ReturnAddress = returnAddress;
            IndexGroup = indexGroup;
            IndexOffset = indexOffset;
            CbLength = cbLength;
            TransMode = transMode;
            MaxDelay = maxDelay;
            CycleTime = cycleTime;
        }

        public AmsAddress ReturnAddress { get; }

        public uint IndexGroup { get; }

        public uint IndexOffset { get; }

        public uint CbLength { get; }

        public AdsTransMode TransMode { get; }

        public uint MaxDelay { get; }

        public uint CycleTime { get; }
    }
}
