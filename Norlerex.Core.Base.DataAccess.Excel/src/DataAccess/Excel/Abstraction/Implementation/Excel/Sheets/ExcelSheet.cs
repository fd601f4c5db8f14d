/*
 * Adapts one engine worksheet to IExcelSheet: name and visibility pass straight through, row,
 * column and cell access is handed to wrapper collections, and range, copy, delete and width calls
 * go to the sheet's cell store. Text search runs over an A1-style area with whole-content value
 * matching, either for the first hit or, by feeding each hit back as the next start cell, for all
 * hits. Range reads walk a named range row by row and wrap each cell. The sheet holds no state
 * besides the engine sheet and the cached print options.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.CellRanges;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.CellRanges;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Rows;
using Range = Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets.Range;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Sheets
{
    /// <summary>
    /// A thin view over an engine worksheet. The Rows, Columns and Cells members create a new
    /// wrapper on each access; PrintOptions is created once per sheet view.
    /// </summary>
    internal sealed class ExcelSheet : IExcelSheet
    {
        private readonly Aspose.Cells.Worksheet Sheet;

        private ISheetPrintOptions SheetPrintOptions;

        internal ExcelSheet(Aspose.Cells.Worksheet sheet)
        {
            this.Sheet = sheet;
        }

        public string Name
        {
            get => this.Sheet.Name;
            set => this.Sheet.Name = value;
        }

        public bool IsVisible
        {
            get => this.Sheet.IsVisible;
            set => this.Sheet.IsVisible = value;
        }

        public IExcelRowCollection Rows => new ExcelRowCollection(this, this.Sheet);

        public IExcelColumnCollection Columns => new ExcelColumnCollection(this, this.Sheet);

        /// <summary>
        /// MaxDataRow and MaxDataColumn are zero-based indices of the last used row and column, so
        /// adding one turns them into counts; data in A1:C5 gives indices 4 and 2 and a Range of 5
        /// rows by 3 columns.
        /// </summary>
        public Range DataRange =>
            new Range(Sheet.Cells.MaxDataRow + 1, Sheet.Cells.MaxDataColumn + 1);

        public IExcelCellCollection Cells => new ExcelCellCollection(this.Sheet);
        
        /// <summary>
        /// The first access runs the ExcelSheetPrintOptions constructor, which resets all page settings
        /// to their defaults. Later accesses return the same instance.
        /// </summary>
        public ISheetPrintOptions PrintOptions => this.SheetPrintOptions ??= new ExcelSheetPrintOptions(Sheet);

        public void AutoFitColumns()
        {
            this.Sheet.AutoFitColumns();
        }

        public void CopyRow(int sourceIndex, int destinationIndex)
        {
            this.Sheet.Cells.CopyRow(this.Sheet.Cells, sourceIndex, destinationIndex);
        }

        public void DeleteRow(int rowIndex)
        {
            this.Sheet.Cells.DeleteRow(rowIndex);
        }

        public void SetColumnWidth(int columnIndex, double width)
        {
            this.Sheet.Cells.SetColumnWidth(columnIndex, width);
        }

        public double GetColumnWidth(int columnIndex)
        {
            return this.Sheet.Cells.Columns[columnIndex].Width;
        }

        /// <summary>
        /// Creating a range here also merges it, so the returned range covers cells that the engine
        /// treats as one merged block.
        /// </summary>
        public IExcelCellRange CreateCellRange(int firstRow, int firstColumn, int rowCount, int columnCount)
        {
            var range = this.Sheet.Cells.CreateRange(firstRow, firstColumn, rowCount, columnCount);
            range.Merge();

            return new ExcelCellRange(range);
        }

        /// <summary>
        /// Start and end are A1-style cell names such as "A1" and "D20"; the result is null when no
        /// cell in that area matches.
        /// </summary>
        public IExcelCell FindCellInCellAreaByCellValue(string searchString, string startCellName, string endCellName)
        {
            var cellArea = Aspose.Cells.CellArea.CreateCellArea(startCellName, endCellName);
            var findResult = this.GetFindResult(searchString, cellArea);

            if (findResult is not null)
            {
                return new ExcelCell(findResult);
            }

            return null;
        }

        /// <summary>
        /// Returns every match in the area, in the order the engine's search yields them, or an
        /// empty list when nothing matches.
        /// </summary>
        public List<IExcelCell> FindAllCellsInCellAreaByCellValue(string searchString, string startCellName,
            string endCellName)
        {
            var cellArea = Aspose.Cells.CellArea.CreateCellArea(startCellName, endCellName);
            var findResult = this.GetFindAllResults(searchString, cellArea);

            return findResult.Select(x => new ExcelCell(x)).ToList<IExcelCell>();
        }

        /// <summary>
        /// Takes an A1-style range such as "A1:B2" and returns its cells row by row, so that
        /// example yields A1, B1, A2, B2.
        /// </summary>
        public IEnumerable<IExcelCell> GetCellRange(string cellRange)
        {
            var range = this.Sheet.Cells.CreateRange(cellRange);
            var cells = new List<IExcelCell>();

            // A range that reports no cells returns an empty list before the loops run.
            if (range.CellCount == 0)
            {
                return cells;
            }

            for (var rowNumber = 0; rowNumber < range.RowCount; rowNumber++)
            {
                for (var columnNumber = 0; columnNumber < range.ColumnCount; columnNumber++)
                {
                    // The range indexer is relative to the range's top-left cell, so [0, 0] is the
                    // first cell of the range, not A1.
                    var cell = range[rowNumber, columnNumber];
                    cells.Add(new ExcelCell(cell));
                }
            }

            return cells;
        }

        private Aspose.Cells.Cell GetFindResult(string searchString, Aspose.Cells.CellArea cellArea)
        {
            // Values matches against cell values rather than formula text, and EntireContent needs
            // the whole cell to equal the search string, so "abc" does not match "abcd".
            var findOptions = new Aspose.Cells.FindOptions
            {
                LookInType = Aspose.Cells.LookInType.Values,
                LookAtType = Aspose.Cells.LookAtType.EntireContent
            };
            findOptions.SetRange(cellArea);

            // A null previous cell starts the search at the beginning of the area.
            return this.Sheet.Cells.Find(searchString, null, findOptions);
        }

        private IEnumerable<Aspose.Cells.Cell> GetFindAllResults(string searchString, Aspose.Cells.CellArea cellArea)
        {
            // SearchNext makes each Find continue after the cell passed in as the previous match.
            var findOptions = new Aspose.Cells.FindOptions
            {
                LookInType = Aspose.Cells.LookInType.Values,
                LookAtType = Aspose.Cells.LookAtType.EntireContent,
                SearchNext = true
            };
            findOptions.SetRange(cellArea);

            var results = new List<Aspose.Cells.Cell>();
            Aspose.Cells.Cell next = null;

            // Each hit is passed back as the start of the next search until Find returns null;
            // matches at B2 and D5 give calls returning B2, then D5, then null, and a list of B2
            // and D5.
            do
            {
                next = this.Sheet.Cells.Find(searchString, next, findOptions);

                if (next is not null)
                {
                    results.Add(next);
                }

            } while (next is not null);

            return results;
        }
    }
}
