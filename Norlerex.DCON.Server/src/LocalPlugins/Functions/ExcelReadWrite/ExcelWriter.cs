/*
 * Writes the payload's Integer, Double or String field into one cell, addressed by sheet name and
 * zero-based coordinates, according to ValueType. Any other ValueType writes nothing.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    public static class ExcelWriter
    {
        public static void WriteToExcelWorkBook(IExcelWorkbook excelWorkBook, ExcelReadWritePayload excelReadWriter, int rowZeroBased, int columnZeroBased)
        {
            switch (excelReadWriter.ValueType)
            {
                case ExcelReadWriteDataType.Integer:
                    excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].Value = excelReadWriter.IntegerData;
                    break;

                case ExcelReadWriteDataType.Double:
                    excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].Value = excelReadWriter.DoubleData;
                    break;

                case ExcelReadWriteDataType.String:
                        // Strings go through StringValue, while numbers are assigned to Value so
                        // they keep their numeric type.
                        excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].StringValue = excelReadWriter.StringData;
                    break;
            }
        }
    }
}
