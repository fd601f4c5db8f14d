/*
 * Holds one fieldbus device's identity, network addressing and bus parameters. Non-null defaults
 * let a fresh instance be read without null checks.
 */
using System.Net;

namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public class FieldBusInfo
    {
        public long SerialNumber { get; set; }
        public IPAddress IpAddress { get; set; } = IPAddress.None;
        public IPAddress NetMask { get; set; } = IPAddress.None;
        public IPAddress Gateway { get; set; } = IPAddress.None;
        /// <summary>
        /// Defaults to eight zeros. The length is not enforced when another array is assigned.
        /// </summary>
        public int[] FirmwareVersion { get; set; } = new int[8];
        public string DeviceType { get; set; } = string.Empty;
        public string OrderNumber { get; set; } = string.Empty;
        public string StationName { get; set; } = string.Empty;
        public string StationType { get; set; } = string.Empty;
        public string DeviceName { get; set; } = string.Empty;
        public int ModulAdress { get; set; }
        public int ProfibusBaudrate { get; set; }
        public int ModbusBaudrate { get; set; }
        public int HardwareVersion { get; set; }
        public int Flags { get; set; }
        public FbBootp Bootp { get; set; } = FbBootp.Inactive;
        public FbDhcp Dhcp { get; set; } = FbDhcp.Inactive;
    }
}
