/*
 * Byte layout of the load-and-show request, packed without padding. With the default ANSI
 * character set it spans 543 bytes: two 256-byte paths, a 21-byte language and five 16-bit values.
 * Each string holds one character fewer than its size.
 */
using System;
using System.Runtime.InteropServices;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.ScrewDrivingGraphXP.PublicStructures
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StShowWindow
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Path;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string Language;

        [MarshalAs(UnmanagedType.I2)] public short ShowFileLoadButton;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DefaultPath;

        [MarshalAs(UnmanagedType.I2)] public short XPos;
        [MarshalAs(UnmanagedType.I2)] public short YPos;
        [MarshalAs(UnmanagedType.I2)] public short Width;
        [MarshalAs(UnmanagedType.I2)] public short Height;
    }
}
