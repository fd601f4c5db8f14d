/*
 * Presents an engine workbook's worksheets as IExcelSheet views: enumeration, name lookup and
 * AddSheet each wrap the engine sheet in a new ExcelSheet, so views obtained separately do not
 * share their cached print options. It also checks for a sheet by name, copies a sheet under a new
 * name, and removes all sheets.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Sheets
{
    internal sealed class ExcelWorkSheetCollection : IExcelWorkSheetCollection
    {
        private readonly Aspose.Cells.Workbook Workbook;

        internal ExcelWorkSheetCollection(Aspose.Cells.Workbook workbook)
        {
            this.Workbook = workbook;
        }

        public IEnumerator<IExcelSheet> GetEnumerator()
        {
            foreach (Aspose.Cells.Worksheet item in this.Workbook.Worksheets)
            {
                // A new wrapper is made on each enumeration, so the first PrintOptions access on
                // it resets the page settings again.
                yield return new ExcelSheet(item);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public bool HasWorkSheet(string sheetName) =>
            this.Workbook.Worksheets.Any(sheet => sheet.Name.IsTheSame(sheetName));

        public void CopyWorkSheet(string originalSheet, string destinationSheet)
        {
            // AddCopy returns the index of the new sheet, which is then renamed and made visible
            // even if the source sheet was hidden.
            var sheetIndex = Workbook.Worksheets.AddCopy(originalSheet);
            Workbook.Worksheets[sheetIndex].Name = destinationSheet;
            Workbook.Worksheets[sheetIndex].SetVisible(true, true);
        }

        /// <summary>
        /// Returns the first sheet whose name passes IsTheSame, or null when none does.
        /// </summary>
        public IExcelSheet GetWorkSheet(string sheetName) =>
            this.Workbook.Worksheets.Where(sheet => sheet.Name.IsTheSame(sheetName)).Select(sheet => new ExcelSheet(sheet))
                .FirstOrDefault();

        public IExcelSheet AddSheet(string sheetName)
        {
            var sheet = this.Workbook.Worksheets.Add(sheetName);

            return new ExcelSheet(sheet);
        }

        public void Clear()
        {
            this.Workbook.Worksheets.Clear();
        }
    }
}
