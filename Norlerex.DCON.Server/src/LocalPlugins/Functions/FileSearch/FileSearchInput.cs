/*
 * Byte-packed file search parameters: two inline 256-character strings, then a timestamp and a
 * one-byte recursion flag.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileSearch;

[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[DebuggerDisplay("SearchPath: {SearchPath}; SearchString: {SearchString}; FindFilesOlderThan: {FindFilesOlderThan}; RecursiveSearch: {RecursiveSearch};")]
public struct FileSearchInput
{
    /// <summary>
    /// ByValTStr embeds a fixed buffer, so a longer path is cut to 255 characters plus terminator.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string SearchPath;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string SearchString;

    [MarshalAs(UnmanagedType.U4)]
    public DateTime FindFilesOlderThan;

    [MarshalAs(UnmanagedType.I1)]
    public bool RecursiveSearch;
}
