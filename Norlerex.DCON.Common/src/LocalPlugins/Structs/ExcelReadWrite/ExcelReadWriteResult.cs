/*
 * Result of a cell read, where ValueType tells which of the integer, double or string slots holds
 * the value. Its field order differs from the request layout, with the type first, so the two
 * layouts are not interchangeable.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ExcelReadWriteResult
    {
        [MarshalAs(UnmanagedType.I2)]
        public ExcelReadWriteDataType ValueType;
        [MarshalAs(UnmanagedType.I4)]
        public int IntegerData;
        [MarshalAs(UnmanagedType.R8)]
        public double DoubleData;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string StringData;

        public override string ToString() => $"StringData: {StringData}; DoubleData: {DoubleData}; IntegerData: {IntegerData};";
    }
}
