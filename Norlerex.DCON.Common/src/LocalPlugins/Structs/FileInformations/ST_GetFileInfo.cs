/*
 * File information layout: two 32-bit date-time values, then the file size as a string of up to 20
 * characters in a 21-character buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.FileInformations
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ST_GetFileInfo
    {
        public int CreationDateTime;


        public int ModificationDateTime;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string FileSize;
    }
}
