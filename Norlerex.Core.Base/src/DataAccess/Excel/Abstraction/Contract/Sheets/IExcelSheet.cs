/*
 * Contract for a worksheet. It covers the sheet's name, visibility, print headers and footers, and
 * access to its cells, rows and columns. It also covers layout changes such as setting column
 * width, auto-fitting and copying or deleting rows. Finally, it supports searching for cells by
 * value within an area bounded by start and end cell names.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.CellRanges;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets
{
    public enum HeaderFooterAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public interface IExcelSheet
    {
        ISheetPrintOptions PrintOptions { get; }

        string Name { get; set; }
        bool IsVisible { get; set; }

        IExcelCellCollection Cells { get; }

        IExcelRowCollection Rows { get; }

        IExcelColumnCollection Columns { get; }

        Range DataRange { get; }

        void SetColumnWidth(int columnIndex, double width);

        double GetColumnWidth(int columnIndex);
        /// <summary>
        /// Creates a range from its first row and first column and its size in rows and columns.
        /// </summary>
        IExcelCellRange CreateCellRange(int firstRow, int firstColumn, int rowCount, int columnCount);

        void AutoFitColumns();

        void CopyRow(int sourceIndex, int destinationIndex);

        void DeleteRow(int rowIndex);

        /// <summary>
        /// Returns a single matching cell, whereas FindAllCellsInCellAreaByCellValue returns every
        /// match in the same area.
        /// </summary>
        IExcelCell FindCellInCellAreaByCellValue(string searchString, string startCellName, string endCellName);

        List<IExcelCell> FindAllCellsInCellAreaByCellValue(string searchString, string startCellName, string endCellName);

        /// <summary>
        /// Takes a range written as text and yields the cells it covers.
        /// </summary>
        IEnumerable<IExcelCell> GetCellRange(string cellRange);
    }
}
