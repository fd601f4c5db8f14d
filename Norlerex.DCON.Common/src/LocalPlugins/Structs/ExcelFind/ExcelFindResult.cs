/*
 * Result layouts for a cell search. The base class holds a 21-character found cell name, and three
 * subclasses append a fixed array of 10, 30 or 50 cell entries. With sequential layout the base
 * field comes first in the bytes, followed by the subclass array. CellsBase lets callers read or
 * replace the array through the base type whatever the size.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("FoundCellName: {FoundCellName}; Cells: {Cells};")]
    public class ExcelFindResultPayload10 : ExcelFindResultBase
    {
        public override CellResultData[] CellsBase
        {
            get => Cells;
            set => Cells = value;
        }


        /// <summary>
        /// ByValArray marshals exactly SizeConst elements inline. The array is created at that
        /// length, so a new instance already matches it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public CellResultData[] Cells = new CellResultData[10];
    }


    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("FoundCellName: {FoundCellName}; Cells: {Cells};")]
    public class ExcelFindResultPayload30 : ExcelFindResultBase
    {
        public override CellResultData[] CellsBase
        {
            get => Cells;
            set => Cells = value;
        }


        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public CellResultData[] Cells = new CellResultData[30];
    }


    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("FoundCellName: {FoundCellName}; Cells: {Cells};")]
    public class ExcelFindResultPayload50 : ExcelFindResultBase
    {
        public override CellResultData[] CellsBase
        {
            get => Cells;
            set => Cells = value;
        }


        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public CellResultData[] Cells = new CellResultData[50];
    }


    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("FoundCellName: {FoundCellName}; Cells: {Cells};")]
    public abstract class ExcelFindResultBase
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string FoundCellName;

        /// <summary>
        /// Properties are not marshalled, so this adds no bytes to the layout.
        /// </summary>
        public abstract CellResultData[] CellsBase { get; set; }
    }
}
