using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileSearch;

/// <summary>
/// The packed layout is 2 + 2560 = 2562 bytes.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[DebuggerDisplay("CountOfFoundFiles: {CountOfFoundFiles}; FoundFiles: {FoundFiles}")]
public struct FileSearchResult
{
    /// <summary>
    /// This gives the number of 256-byte slots in FoundFiles that are filled, from 0 to 10.
    /// </summary>
    [MarshalAs(UnmanagedType.I2)]
    public short CountOfFoundFiles;

    /// <summary>
    ///     Every filename has a length of 256 bytes. This means we can
    ///     store max. 10 filenames --> 2560 Bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256 * 10)]
    public byte[] FoundFiles;
}
