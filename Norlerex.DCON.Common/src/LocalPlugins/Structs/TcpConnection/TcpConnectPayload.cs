/*
 * TCP connect request: a 256-character server buffer and a four-byte port, packed into 260 bytes
 * with the default ANSI characters.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.TcpConnection
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TcpConnectPayload
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Server;


        [MarshalAs(UnmanagedType.I4)]
        public int Port;


        public override string ToString() => $"Server: '{Server}'; Port: '{Port}';";
    }
}
