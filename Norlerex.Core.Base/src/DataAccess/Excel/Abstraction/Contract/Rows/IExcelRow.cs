/*
 * Contracts for a single worksheet row, an indexable collection of rows, and styling that applies
 * to a whole row.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows
{
    public interface IExcelRow
    {
        IEnumerable<IExcelCell> Cells { get; }

        /// <summary>
        /// Returns the cell in this row at the given column.
        /// </summary>
        IExcelCell this[int column] { get; }

        bool IsBlank { get; }

        double RowHeight { get; set; }

        IExcelRowStyle Style { get; }
    }

    public interface IExcelRowCollection : IEnumerable<IExcelRow>
    {
        IExcelRow this[int rowIndex] { get; }
    }

    public interface IExcelRowStyle
    {
        /// <summary>
        /// Applies a background color or a full cell style to the whole row.
        /// </summary>
        void SetBackgroundColor(System.Drawing.Color color);

        void SetCellStyle(IExcelCellStyle cellStyle);
    }
}
