/*
 * Contract for a rectangular block of cells, given by its first row, first column and size. The
 * block has a single value and style.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.CellRanges
{
    public interface IExcelCellRange
    {
        int FirstRow { get; }

        int FirstColumn { get; }

        int RowCount { get; }

        int ColumnCount { get; }

        object Value { get; set; }

        IExcelCellStyle GetStyle();

        void SetStyle(IExcelCellStyle style);
    }
}
