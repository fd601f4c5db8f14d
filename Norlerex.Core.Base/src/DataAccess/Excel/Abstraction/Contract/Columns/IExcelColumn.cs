/*
 * Contracts for a single worksheet column, an indexable collection of columns, and styling that
 * applies to a whole column.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns
{
    public interface IExcelColumn
    {
        IEnumerable<IExcelCell> Cells { get; }

        /// <summary>
        /// Returns the cell in this column at the given row.
        /// </summary>
        IExcelCell this[int row] { get; }

        bool IsBlank { get; }

        double ColumnWidth { get; set; }

        IExcelColumnStyle Style { get; }
    }

    public interface IExcelColumnCollection : IEnumerable<IExcelColumn>
    {
        IExcelColumn this[int columnIndex] { get; }
    }

    public interface IExcelColumnStyle
    {
        /// <summary>
        /// Applies a background color or a full cell style to the whole column.
        /// </summary>
        void SetBackgroundColor(System.Drawing.Color color);

        void SetCellStyle(IExcelCellStyle cellStyle);
    }
}
