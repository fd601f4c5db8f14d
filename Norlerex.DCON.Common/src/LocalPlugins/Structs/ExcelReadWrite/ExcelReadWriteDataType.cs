namespace Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite
{
    /// <summary>
    /// Which data field of an Excel read/write record holds the value (2 bytes on the PLC).
    /// </summary>
    public enum ExcelReadWriteDataType : short
    {
        Empty = 0,
        Integer = 1,
        Double = 2,
        String = 3
    }
}
