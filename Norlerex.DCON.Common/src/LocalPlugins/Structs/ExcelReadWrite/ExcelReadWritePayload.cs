/*
 * Single-cell read or write request. Path, sheet, column and row locate the cell, while string,
 * double and integer slots carry the value, with ValueType naming the slot that applies. Packed
 * without padding, so field order fixes every offset.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [DebuggerDisplay("Path: {Path}; Sheet: {Sheet}; Column: {Column}; Row: {Row}; StringData: {StringData}; DoubleData: {DoubleData}; IntegerData: {IntegerData};")]
    public class ExcelReadWritePayload
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Path;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Sheet;


        /// <summary>
        /// SizeConst 3 leaves room for two characters plus the terminating null, so "AB" fits and
        /// "ABC" is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string Column;


        [MarshalAs(UnmanagedType.I4)]
        public int Row;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string StringData;


        [MarshalAs(UnmanagedType.R8)]
        public double DoubleData;


        [MarshalAs(UnmanagedType.I4)]
        public int IntegerData;


        /// <summary>
        /// The enum is marshalled as a two-byte value.
        /// </summary>
        [MarshalAs(UnmanagedType.I2)]
        public ExcelReadWriteDataType ValueType;


        public override string ToString() => $"Path: {Path}; Sheet: {Sheet}; Column: {Column}; Row: {Row}; StringData: {StringData}; DoubleData: {DoubleData}; IntegerData: {IntegerData};";
    }
}
