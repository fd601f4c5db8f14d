/*
 * Reads and writes xlsx workbooks with ClosedXML for the "Excel" category, working on the real
 * file system through File rather than an injected abstraction. Every public method opens the
 * file, loads a workbook from the stream and acts on one worksheet. Writing methods save back
 * through that same stream, so nothing stays open between calls. They first create the file with
 * the requested sheet when it is missing, then fetch or add that sheet. Reading and deleting
 * methods expect both the file and the sheet to exist. Row and column numbers are 1-based, as in
 * ClosedXML.
 */
using ClosedXML.Excel;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.Excel;

    public class ExcelCategory : IOpcCategory
    {
        public string Identifier => "Excel";

        public string ParentIdentifier => "FileAndDirectoryAccess";

        public string NameLanguageIdentifier => "Excel";

        public int SortPriority => 1;

        public string OptionalBadgeIconIdentifier => null;

        public string[] AdditionalSearchTokens => Array.Empty<string>();

        /// <summary>
        /// Creates a new excel worksheet with a given name inside an xlsx file.
        /// If the file does not exist, it will be created.
        /// </summary>
        public void CreateNewExcelWorksheet(string fileFullPath, string workSheetName)
        {
            // For a new file the requested sheet is already added here, so the lookup below just
            // finds it.
            CreateNewExcelFileIfNotExists(fileFullPath, workSheetName);

            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.ReadWrite);
            XLWorkbook wb = new XLWorkbook(fileStream);
            GetOrCreateWorksheet(wb, workSheetName);
            wb.Save();
        }

        /// <summary>
        /// Deletes a given excel worksheet from an xlsx file.
        /// </summary>
        public void DeleteExcelWorksheet(string fileFullPath, string workSheetName)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.ReadWrite);
            XLWorkbook wb = new XLWorkbook(fileStream);
            wb.Worksheets.Delete(workSheetName);
            wb.Save();
        }

        /// <summary>
        /// Writes a value to an excel cell in a given excel worksheet.
        /// If the file does not exist, it will be created.
        /// </summary>
        public void WriteValueToCell(string fileFullPath, string workSheetName, string valueToWrite, int rowNumber, int columnNumber)
        {
            CreateNewExcelFileIfNotExists(fileFullPath, workSheetName);

            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.ReadWrite);
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = GetOrCreateWorksheet(wb, workSheetName);

            ws.Cell(rowNumber, columnNumber).Value = valueToWrite;
            wb.Save();
        }

        /// <summary>
        /// Reads a value from an excel cell in a given excel worksheet.
        /// </summary>
        public string ReadValueFromExcel(string fileFullPath, string workSheetName, int rowNumber, int columnNumber)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.Read);
            // Reads open the file read-only and never save, so the file is left unchanged.
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = wb.Worksheet(workSheetName);

            return ws.Cell(rowNumber, columnNumber).Value.ToString();
        }

        public string ReadCellsFromRow(string fileFullPath, string workSheetName, int rowNumber, int startColumnNumber, int endColumnNumber, string separator)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.Read);
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = wb.Worksheet(workSheetName);

            // Columns run from start through end inclusive; start 2, end 4 and separator ";" join
            // the values of B, C and D with semicolons.
            return BuildStringFromCells(rowNumber, separator, startColumnNumber, endColumnNumber, ws);            
        }

        public string ReadAllUsedCellsFromRow(string fileFullPath, string workSheetName, int rowNumber, string separator)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.Read);
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = wb.Worksheet(workSheetName);
            // FirstCellUsed returns null for a row with no used cells, which yields an empty
            // string instead of a range lookup.
            var firstCellUsed = ws.Row(rowNumber).FirstCellUsed();
            if (firstCellUsed == null)
                return string.Empty;
            int startColumnNumber = firstCellUsed.Address.ColumnNumber;
            // Example: a row with values only in C and E and separator "," covers columns 3 to 5
            // and returns "c,,e", with the empty D included.
            int endColumnNumber = ws.Row(rowNumber).LastCellUsed().Address.ColumnNumber;

            return BuildStringFromCells(rowNumber, separator, startColumnNumber, endColumnNumber, ws);
        }

        public string ReadAllCellsFromRow(string fileFullPath, string workSheetName, int rowNumber, string separator)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.Read);
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = wb.Worksheet(workSheetName);
            // Unlike the used-cells variant, the range starts at the row's first cell in column 1,
            // so leading blanks appear: the same C and E row gives ",,c,,e".
            int startColumnNumber = ws.Row(rowNumber).FirstCell().Address.ColumnNumber;
            var lastCellUsed = ws.Row(rowNumber).LastCellUsed();
            if (lastCellUsed == null)
                return string.Empty;
            int endColumnNumber = lastCellUsed.Address.ColumnNumber;
            return BuildStringFromCells(rowNumber, separator, startColumnNumber, endColumnNumber, ws);
        }

        private string BuildStringFromCells(int rowNumber, string separator, int startColumnNumber, int endColumnNumber, IXLWorksheet worksheet)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Both bounds are inclusive; when start exceeds end the loop doesn't run and the
            // result is empty.
            for (int i = startColumnNumber; i <= endColumnNumber; i++)
            {
                stringBuilder.Append(worksheet.Cell(rowNumber, i).Value);
                // The separator goes only between cells, never after the last one.
                if (i != endColumnNumber)
                    stringBuilder.Append(separator);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes an array of values to an excel worksheet.
        /// If the file does not exist, it will be created.
        /// </summary>
        public void WriteValuesToRow(string fileFullPath, string workSheetName, int rowNumber, int startColumnNumber, string[] valuesToWriteToRow)
        {
            CreateNewExcelFileIfNotExists(fileFullPath, workSheetName);

            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.ReadWrite);
            XLWorkbook wb = new XLWorkbook(fileStream);
            var ws = GetOrCreateWorksheet(wb, workSheetName);

            int index = 0;
            // Values fill consecutive columns from startColumnNumber: start 2 with three values
            // writes columns 2, 3 and 4. An empty array writes nothing but still saves.
            for (int i = startColumnNumber; i < startColumnNumber + valuesToWriteToRow.Length; i++)
            {
                ws.Cell(rowNumber, i).Value = valuesToWriteToRow[index];
                index++;
            }
            wb.Save();
        }

        /// <summary>
        /// Deletes a given row from an excel worksheet.
        /// </summary>
        public void DeleteRowFromWorksheet(string fileFullPath, string workSheetName, int rowNumber)
        {
            using FileStream fileStream = File.Open(fileFullPath, FileMode.Open, System.IO.FileAccess.ReadWrite);
            var wb = new XLWorkbook(fileStream);
            var ws = wb.Worksheet(workSheetName);
            ws.Row(rowNumber).Delete();
            wb.Save();
        }

        private static void CreateNewExcelFileIfNotExists(string fileFullPath, string workSheetName)
        {
            // The requested sheet is added before SaveAs so the new file already holds it; an
            // existing file is left untouched here.
            if (!File.Exists(fileFullPath))
            {
                XLWorkbook workbook = new XLWorkbook();
                workbook.Worksheets.Add(workSheetName);
                workbook.SaveAs(fileFullPath);
            }
        }

        private static IXLWorksheet GetOrCreateWorksheet(XLWorkbook workBook, string workSheetName)
        {
            // TryGetWorksheet keeps a second sheet from being added under an existing name; a
            // missing sheet is added to the loaded workbook, and the caller saves it.
            if (!workBook.TryGetWorksheet(workSheetName, out IXLWorksheet? worksheetTemp))
            {
                return workBook.Worksheets.Add(workSheetName);
            }
            else
                return worksheetTemp;
        }

    }
