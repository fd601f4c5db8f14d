using System;
using System.Linq;

namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public class FieldbusSettingDto
    {
        public FieldbusMode FieldbusMode { get; set; }

        /// <summary>
        /// Wie das Feldbus-Protokoll übertragen werden soll.
        /// </summary>
        public FbFieldbusType FieldbusFieldbusType { get; set; }

        /// <summary>
        /// Ethernet-Protokoll, "clients" oder "server".
        /// </summary>
        public FbEthernetType FieldbusEthernetType { get; set; }

        /// <summary>
        /// Die IP-Adresse des HMIs (von uns aus gesehen).
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Die Subnetzmaske des HMIs (von uns aus gesehen).
        /// </summary>
        public string Subnet { get; set; }

        /// <summary>
        /// Die Gateway-Adresse des HMIs
        /// </summary>
        public string Gateway { get; set; }

        /// <summary>
        /// Sagt dem Pks, ob er eine DHCP-adresse für die Kommunikation nach außen nutzen soll.
        /// </summary>
        public FbDhcp Dhcp { get; set; }

        /// <summary>
        /// Sagt dem Pks, ob er eine Bootp-Adresse für die Kommunikation nach außen nutzen soll.
        /// </summary>
        public FbBootp Bootp { get; set; }

        /// <summary>
        /// Adresse des Pks am Feldbus (1 bis 99).
        /// </summary>
        public int ProfibusAddress { get; set; }

        /// <summary>
        /// Baudrate des Profibusses.
        /// </summary>
        public int ProfibusBaudrate { get; set; }

        public string StationName { get; set; }

        /// <summary>
        /// Die eindeutige Nummer des STOCKERS, nicht der CPU.
        /// </summary>
        public long SerialNumber { get; set; }

        /// <summary>
        /// Baudrate von 0 bis 4 (0 = 19200, 1 = 38400, 2 = 115200, 3 = 57600, 4 = 125000).
        /// </summary>
        public int ModbusBaudrate { get; set; }

        /// <summary>
        /// Firmware des STOCKERS im format x.y
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Hardwareversion des STOCKERS.
        /// </summary>
        public int HardwareVersion { get; set; }

        public string DeviceType { get; set; }

        public string OrderNumber { get; set; }

        public string StationType { get; set; }

        public string DeviceName { get; set; }

        public int Flags { get; set; }
        /// <summary>
        /// Overwrites every field of this instance with the values from the payload, including null
        /// strings, so nothing of the previous state survives.
        /// </summary>
        public void MapProperties(FieldbusSettingDto payload)
        {
            FieldbusMode = payload.FieldbusMode;
            FieldbusFieldbusType = payload.FieldbusFieldbusType;
            FieldbusEthernetType = payload.FieldbusEthernetType;
            IpAddress = payload.IpAddress;
            Subnet = payload.Subnet;
            Gateway = payload.Gateway;
            Dhcp = payload.Dhcp;
            Bootp = payload.Bootp;
            ProfibusAddress = payload.ProfibusAddress;
            ProfibusBaudrate = payload.ProfibusBaudrate;
            StationName = payload.StationName;
            SerialNumber = payload.SerialNumber;
            ModbusBaudrate = payload.ModbusBaudrate;
            FirmwareVersion = payload.FirmwareVersion;
            HardwareVersion = payload.HardwareVersion;
            DeviceType = payload.DeviceType;
            OrderNumber = payload.OrderNumber;
            StationType = payload.StationType;
            DeviceName = payload.DeviceName;
            Flags = payload.Flags;
        }

        /// <summary>
        /// Builds a DTO from the device's fieldbus report. FieldbusMode, FieldbusFieldbusType and
        /// FieldbusEthernetType are not set here and keep their enum defaults.
        /// </summary>
        public static FieldbusSettingDto FromFieldbusInfo(FieldBusInfo fieldbusInfo)
        {
            // The firmware version parts are joined with dots, so the parts 1 and 4 become "1.4".
            // An empty part list gives an empty string.
            return new FieldbusSettingDto()
            {
                IpAddress = fieldbusInfo.IpAddress.ToString(),
                Subnet = fieldbusInfo.NetMask.ToString(),
                Gateway = fieldbusInfo.Gateway.ToString(),
                SerialNumber = fieldbusInfo.SerialNumber,
                ProfibusAddress = fieldbusInfo.ModulAdress,
                ProfibusBaudrate = fieldbusInfo.ProfibusBaudrate,
                ModbusBaudrate = fieldbusInfo.ModbusBaudrate,
                FirmwareVersion = string.Join<int>(".", fieldbusInfo.FirmwareVersion),
                HardwareVersion = fieldbusInfo.HardwareVersion,
                DeviceType = fieldbusInfo.DeviceType,
                OrderNumber = fieldbusInfo.OrderNumber,
                StationName = fieldbusInfo.StationName,
                StationType = fieldbusInfo.StationType,
                DeviceName = fieldbusInfo.DeviceName,
                Bootp = fieldbusInfo.Bootp,
                Dhcp = fieldbusInfo.Dhcp,
                Flags = fieldbusInfo.Flags
            };
        }

        /// <summary>
        /// Produces one line of semicolon-separated name and value pairs. DeviceName has no
        /// separator before Bootp, so the two values run together.
        /// </summary>
        public override string ToString()
        {
            return $"FieldbusMode: {FieldbusMode};" +
                   $"FieldbusFieldbusType: {FieldbusFieldbusType};" +
                   $"FieldbusEthernetType: {FieldbusEthernetType};" +
                   $"IpAddress: {IpAddress};" +
                   $"Subnet: {Subnet};" +
                   $"Gateway: {Gateway};" +
                   $"SerialNumber: {SerialNumber};" +
                   $"ProfibusAddress: {ProfibusAddress};" +
                   $"ProfibusBaudrate: {ProfibusBaudrate};" +
                   $"ModbusBaudrate: {ModbusBaudrate};" +
                   $"FirmwareVersion: {FirmwareVersion};" +
                   $"HardwareVersion: {HardwareVersion};" +
                   $"DeviceType: {DeviceType};" +
                   $"OrderNumber: {OrderNumber};" +
                   $"StationName: {StationName};" +
                   $"StationType: {StationType};" +
                   $"DeviceName: {DeviceName}" +
                   $"Bootp: {Bootp};" +
                   $"Dhcp: {Dhcp};" +
                   $"Flags: {Flags};";
        }
    }
}
