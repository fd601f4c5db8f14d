/*
 * Searches a worksheet area for a cell whose value equals a search string and serializes the cells
 * of that cell's row, over a requested column span, into a fixed-size byte payload. Find checks
 * the search range and locates the first matching cell. It then builds an A1-style range on the
 * matching row and picks a result type with 10, 30 or 50 cell slots. Each cell is converted to
 * typed data, and the cell array is resized to exactly that slot count before serialization.
 * Invalid ranges, columns or lengths throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Norlerex.Common;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelFind
{
    public static class ExcelFinder
    {
        /// <summary>
        /// Returns false with a null result when nothing matches. On a match the result holds the
        /// serialized payload, and the found cell's name is stored alongside the converted row
        /// cells.
        /// </summary>
        public static bool Find(IExcelSheet excelSheet, ExcelFindCommandPayload payload, ref byte[] result)
        {
            var excelRange = GetAndVerifyPayloadSearchRange(payload.SearchRange);

            var firstFoundCellResult = excelSheet.FindCellInCellAreaByCellValue(payload.SearchString, excelRange[0], excelRange[1]);
            if (firstFoundCellResult is null)
            {
                result = null;
                return false;
            }

            // The payload object is created only after a match, so an unsupported
            // ReturnArrayLength throws only when the search succeeds.
            var resultRange = BuildExcelResultRange(excelSheet, payload.ReturnColumns, firstFoundCellResult.Row);
            var resultPayload = GetDesiredResultPayloadObject(payload);

            resultPayload.FoundCellName = firstFoundCellResult.Name;
            // The payload is dynamic, so FoundCellName and Cells are bound at runtime to whichever
            // concrete type was created.
            resultPayload.Cells = resultRange.Select(GetExcelCellValueAsReadWriteResult).ToArray();

            result = GetResultByteArrayWithCorrectArrayLength(resultPayload, payload.ReturnArrayLength);
            return true;
        }

        /// <summary>
        /// Only checks that the text splits into exactly two parts on ':'. For example, 'C4:ZZ10'
        /// yields ["C4", "ZZ10"], while 'A1' or 'A1:B2:C3' throw. The parts themselves are passed
        /// on unchecked as the area's two corners.
        /// </summary>
        private static string[] GetAndVerifyPayloadSearchRange(string searchRange)
        {
            var split = searchRange.Split(':');
            if (split.Length != 2)
            {
                throw new ArgumentException(
                    @"[Excel.Find] Invalid parameter 'SearchRange'. Must be like 'A1:A1', 'A1:A99', or 'C4:ZZ10'!");
            }

            return split;
        }

        /// <summary>
        /// Unanchored, so it takes the first run of letters on each side of a colon. Digits
        /// directly beside the colon make the match fail.
        /// </summary>
        private static readonly Regex RegexExcelRange = new Regex(@"(?<startCol>[A-Za-z]+):(?<endCol>[A-Za-z]+)");
        private static IEnumerable<IExcelCell> BuildExcelResultRange(IExcelSheet excelSheet, string requestedColumns, int rowFound)
        {
            var match = RegexExcelRange.Match(requestedColumns);
            if (!match.Success)
            {
                throw new ArgumentException(
                    @"[Excel.Find] Invalid parameter 'ReturnColumns'. Must be like 'A:Z' or 'AB:ZZ'!");
            }

            // Adds one to the found cell's Row to form the A1-style row number. For example, Row 4
            // with ReturnColumns 'B:D' gives 'B5:D5'.
            var range = $@"{match.Groups["startCol"]}{rowFound + 1}:{match.Groups["endCol"]}{rowFound + 1}";
            return excelSheet.GetCellRange(range);
        }

        /// <summary>
        /// Must accept the same lengths as GetResultByteArrayWithCorrectArrayLength, which casts
        /// this object back by the same switch.
        /// </summary>
        private static dynamic GetDesiredResultPayloadObject(ExcelFindCommandPayload payload)
        {
            return payload.ReturnArrayLength switch
            {
                10 => new ExcelFindResultPayload10(),
                30 => new ExcelFindResultPayload30(),
                50 => new ExcelFindResultPayload50(),
                _ => throw new ArgumentException("Invalid desired array length. Supported values are 10,30 and,50."),
            };
        }

        private static CellResultData GetExcelCellValueAsReadWriteResult(IExcelCell cell)
        {
            var cellReadWriteResult = CellResultDataCorrected(cell);

            // Integer is tried before double, so '42' becomes Integer, '4.5' becomes Double and
            // 'abc' becomes String. A value too large for int, such as '3000000000', falls through
            // to Double. Both parses use the current culture.
            if (int.TryParse(cell.StringValue, out var excelResultInt))
            {
                cellReadWriteResult.Data.IntegerData = excelResultInt;
                cellReadWriteResult.Data.ValueType = ExcelReadWriteDataType.Integer;
                return cellReadWriteResult;
            }

            if (double.TryParse(cell.StringValue, out var excelResultDouble))
            {
                cellReadWriteResult.Data.DoubleData = excelResultDouble;
                cellReadWriteResult.Data.ValueType = ExcelReadWriteDataType.Double;
                return cellReadWriteResult;
            }

            cellReadWriteResult.Data.StringData = cell.StringValue;
            cellReadWriteResult.Data.ValueType = ExcelReadWriteDataType.String;
            return cellReadWriteResult;
        }

        /// <summary>
        /// Adds one to the row and column before they are reported. A cell at Row 4, Column 1 is
        /// returned as row 5, column 2.
        /// </summary>
        private static CellResultData CellResultDataCorrected(IExcelCell cell)
        {
            return new CellResultData
            {
                Row = cell.Row + 1,
                Column = cell.Column + 1,
                Data = new ExcelReadWriteResult()
            };
        }

        private static byte[] GetResultByteArrayWithCorrectArrayLength(dynamic result, ushort returnArrayLength)
        {
            // Casts the dynamic payload back to its concrete type, then treats it through the
            // shared base so the array can be resized and serialized.
            ExcelFindResultBase resultCast = returnArrayLength switch
            {
                10 => (ExcelFindResultPayload10)result,
                30 => (ExcelFindResultPayload30)result,
                50 => (ExcelFindResultPayload50)result,
                _ => throw new ArgumentException("Invalid desired array length. Supported values are 10,30 and,50."),
            };

            CorrectArraySize(resultCast, returnArrayLength);
            return ByteFunctions.ToByteArray(resultCast);
        }

        /// <summary>
        /// Pads or truncates CellsBase to the exact slot count. With 3 cells and size 10, 3 are
        /// copied and 7 default entries follow. With 60 cells and size 50, only the first 50 are
        /// kept.
        /// </summary>
        private static void CorrectArraySize(ExcelFindResultBase payload, ushort exactSize)
        {
            if (payload.CellsBase.Length == exactSize)
            {
                return;
            }

            var newResultArray = new CellResultData[exactSize];
            Array.Copy(payload.CellsBase, newResultArray, payload.CellsBase.Length < exactSize ? payload.CellsBase.Length : exactSize);
            payload.CellsBase = newResultArray;
        }
    }
}
