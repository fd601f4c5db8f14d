using System;
using System.Runtime.InteropServices;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind
{
    /// <summary>
    /// One returned cell: its 1-based row and column and its value.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CellResultData
    {
        [MarshalAs(UnmanagedType.I4)]
        public int Row;
        [MarshalAs(UnmanagedType.I4)]
        public int Column;
        [MarshalAs(UnmanagedType.Struct)]
        public ExcelReadWriteResult Data;
    }
}
