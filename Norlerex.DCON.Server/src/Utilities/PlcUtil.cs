using System;

namespace Norlerex.DCON.Server.Utilities
{
    public static class PlcUtil
    {
        /// <summary>A PLC STRING: the bytes up to the first NUL.</summary>
        public static string StringFromPlcByteArray(byte[] data)
        {
            var length = Array.IndexOf(data, (byte)0);
            return System.Text.Encoding.Default.GetString(data, 0, length < 0 ? data.Length : length);
        }
    }
}
