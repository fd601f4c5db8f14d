/*
 * Byte-packed URL request: a four-byte start position, then the URL in a fixed 256-character
 * inline buffer.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.UrlQuery;

[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[DebuggerDisplay("StartPosition: {StartPosition}; Url: {Url};")]
public struct UrlQueryInput
{
    [MarshalAs(UnmanagedType.I4)]
    public int StartPosition;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Url;
}
