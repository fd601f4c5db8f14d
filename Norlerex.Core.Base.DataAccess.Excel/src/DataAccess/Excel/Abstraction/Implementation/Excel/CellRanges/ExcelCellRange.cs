/*
 * Wraps an Aspose cell range behind IExcelCellRange. Position, size and value are read and written
 * straight through to the range. Styling goes through ExcelCellRangeStyle: GetStyle builds one for
 * this range, and SetStyle applies it.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.CellRanges;
using Aspose.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.CellRanges
{
    internal sealed class ExcelCellRange : IExcelCellRange
    {
        #region Private fields

        /// <summary>
        /// Live Aspose range. Every member reads or writes it directly, so nothing here is cached.
        /// </summary>
        private readonly Aspose.Cells.Range CellRange;

        #endregion

        #region Constructor

        public ExcelCellRange(Aspose.Cells.Range cellrange)
        {
            CellRange = cellrange;
        }
        #endregion

        #region IExcelCellRange Members

        public int FirstRow
        {
            get
            {
                return CellRange.FirstRow;
            }
        }

        public int FirstColumn
        {
            get
            {
                return CellRange.FirstColumn;
            }
        }

        public int RowCount
        {
            get
            {
                return CellRange.RowCount;
            }
        }

        public int ColumnCount
        {
            get
            {
                return CellRange.ColumnCount;
            }
        }

        public object Value
        {
            get
            {
                return CellRange.Value;
            }
            set
            {
                CellRange.Value = value;
            }
        }

        public IExcelCellStyle GetStyle()
        {
            return new CellRanges.ExcelCellRangeStyle(CellRange);
        }

        /// <summary>
        /// Expects a style returned by GetStyle of a range. The style is written, through its own
        /// SetStyle, to the range it was built for.
        /// </summary>
        public void SetStyle(IExcelCellStyle style)
        {
            (style as CellRanges.ExcelCellRangeStyle).SetStyle();
        }
        #endregion
    }
}
