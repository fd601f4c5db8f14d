/*
 * Copies one cell's value into an ExcelReadWritePayload field selected by its ValueType. It can
 * locate the cell from a workbook and zero-based coordinates, or take a cell directly. Numeric
 * values are converted with the invariant culture, and strings are taken from the cell's
 * StringValue. Any other ValueType leaves the payload unchanged.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;
using System;
using System.Globalization;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    public static class ExcelReader
    {
        /// <summary>
        /// Looks up the sheet by the payload's Sheet name on each read, so the caller must already
        /// have checked that the sheet exists.
        /// </summary>
        public static void ReadFromExcelWorkBook(IExcelWorkbook excelWorkBook, ExcelReadWritePayload excelReadWriter, int rowZeroBased, int columnZeroBased)
        {
            switch (excelReadWriter.ValueType)
            {
                case ExcelReadWriteDataType.Integer:
                    // Convert.ToInt32 rounds a fractional value to the nearest even integer, so
                    // 2.5 gives 2 and 3.5 gives 4. A null Value gives 0.
                    excelReadWriter.IntegerData = Convert.ToInt32(excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].Value, CultureInfo.InvariantCulture);
                    break;

                case ExcelReadWriteDataType.Double:
                    excelReadWriter.DoubleData = Convert.ToDouble(excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].Value, CultureInfo.InvariantCulture);
                    break;

                case ExcelReadWriteDataType.String:
                    excelReadWriter.StringData = excelWorkBook.Sheets.GetWorkSheet(excelReadWriter.Sheet).Cells[rowZeroBased, columnZeroBased].StringValue;
                    break;
            }
        }

        /// <summary>
        /// Same conversions as the coordinate overload, for callers that already hold the cell.
        /// </summary>
        public static void ReadFromExcelWorkBook(ExcelReadWritePayload excelReadWriter, IExcelCell cell)
        {
            switch (excelReadWriter.ValueType)
            {
                case ExcelReadWriteDataType.Integer:
                    excelReadWriter.IntegerData = Convert.ToInt32(cell.Value, CultureInfo.InvariantCulture);
                    break;

                case ExcelReadWriteDataType.Double:
                    excelReadWriter.DoubleData = Convert.ToDouble(cell.Value, CultureInfo.InvariantCulture);
                    break;

                case ExcelReadWriteDataType.String:
                    excelReadWriter.StringData = cell.StringValue;
                    break;
            }
        }
    }
}
