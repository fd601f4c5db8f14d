/*
 * Copy or move request: source and target paths in 256-character buffers, then a one-byte
 * DeleteSource flag. That makes 513 bytes with the default ANSI characters and no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.FileCopying
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class FileCopyMovePayload
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Source;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Target;


        [MarshalAs(UnmanagedType.I1)]
        public bool DeleteSource;


        public override string ToString() => $"Source={Source}, Target={Target}, DeleteSource={DeleteSource}";
    }
}
