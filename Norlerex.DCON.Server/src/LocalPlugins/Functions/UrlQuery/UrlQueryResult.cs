/*
 * Byte-packed URL query reply: a four-byte total length, then content in a fixed 256-character
 * inline buffer, which ByValTStr cuts to 255 characters plus terminator.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.UrlQuery;

[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[DebuggerDisplay("CompleteLength: {CompleteLength}; WebsiteContent: {WebsiteContent};")]
public struct UrlQueryResult
{
    [MarshalAs(UnmanagedType.I4)]
    public int CompleteLength;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string WebsiteContent;
}
