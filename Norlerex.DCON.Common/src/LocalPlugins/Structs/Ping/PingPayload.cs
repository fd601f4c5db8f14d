/*
 * Ping request: a 256-character address buffer followed by two unsigned 16-bit values for count
 * and timeout, each limited to 0 through 65535.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.Ping
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PingPayload
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string IpAddress;


        [MarshalAs(UnmanagedType.U2)]
        public ushort PingCount;


        [MarshalAs(UnmanagedType.U2)]
        public ushort TimeoutMs;
    }
}
