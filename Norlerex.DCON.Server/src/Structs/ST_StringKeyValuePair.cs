using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server.Structs
{
    /// <summary>A PLC key/value pair: two STRING(255) fields, packed.</summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ST_StringKeyValuePair
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Key;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Value;
    }
}
