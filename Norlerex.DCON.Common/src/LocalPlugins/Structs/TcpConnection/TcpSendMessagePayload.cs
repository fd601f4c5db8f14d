/*
 * TCP send request with a 37-character session id buffer, a four-byte timeout, a delimiter of up
 * to 10 characters and a message of up to 255 characters. Fields are packed without padding, and
 * longer strings are cut off when marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.TcpConnection
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TcpSendMessagePayload
    {

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
        public string SessionId;


        [MarshalAs(UnmanagedType.I4)]
        public int Timeout;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Delimiter;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Message;


        public override string ToString() => $"SessionId: '{SessionId}'; Timeout: '{Timeout}'; Delimiter: '{Delimiter}'; Message: '{Message}'; ";
    }
}
