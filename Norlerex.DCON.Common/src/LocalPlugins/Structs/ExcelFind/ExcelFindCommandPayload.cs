using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind
{
    /// <summary>
    /// Find SearchString in SearchRange ("A1:A99") of a sheet and return the cells of the found
    /// row in ReturnColumns ("A:Z") as a 10, 30 or 50 cell record. Separator is for csv files.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ExcelFindCommandPayload
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Sheet;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string Separator;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string SearchString;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string SearchRange;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string ReturnColumns;
        [MarshalAs(UnmanagedType.U2)]
        public ushort ReturnArrayLength;
    }
}
