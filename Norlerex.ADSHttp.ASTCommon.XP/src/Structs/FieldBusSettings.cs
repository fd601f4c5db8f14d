/*
 * Fixed 80-byte layout of the fieldbus and network settings, packed with no padding. Offsets are
 * mode 0, fieldbus type 2, Ethernet type 4, IP address 6, subnet 23, gateway 40, DHCP 57, BOOTP
 * 58, Profibus address 59 and station name 63. These are the same offsets the ReadFieldbusSetting
 * example reads.
 */
using System;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs
{
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct FieldBusSettings
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
        public FieldBusMode FieldBusMode;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
        public FieldBusFieldBusType FieldBusFieldBusType;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
        public FieldBusEthernetType FieldBusEthernetType;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
        public string IpAddress;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
        public string Subnet;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
        public string Gateway;

        /// <summary>
        /// Each flag is marshalled as a single byte.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool DHCP;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool BOOTP;

        /// <summary>
        /// Four bytes, ending the fixed part at offset 63 before the station name.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int ProfibusAddress;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
        public string StationName;
    }
}
