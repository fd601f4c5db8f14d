/*
 * One worksheet row by index. Single cells, the blank test and the height go straight to Aspose.
 * Cells walks the row from column 0 up to a column count fixed at construction, and Style returns
 * an ExcelRowStyle that restyles each cell of that walk.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells;
using Aspose.Cells;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Rows
{
    internal sealed class ExcelRow : IExcelRow
    {

        #region Private fields

        /// <summary>
        /// Number of columns Cells yields; the indexer is not limited by it.
        /// </summary>
        private readonly int MaxColumns;

        private readonly int Row;

        private readonly Aspose.Cells.Worksheet Sheet;

        #endregion

        #region Constructor

        public ExcelRow(Aspose.Cells.Worksheet sheet, int row, int maxColumns)
        {
            Sheet = sheet;
            Row = row;
            MaxColumns = maxColumns;
        }

        #endregion

        #region IExcelRow Members

        public IExcelCell this[int column]
        {
            get
            {
                var cell = Sheet.Cells[Row, column];

                return new ExcelCell(cell);
            }
        }

        public bool IsBlank
        {
            get
            {
                return Sheet.Cells.Rows[Row].IsBlank;
            }
        }

        public double RowHeight
        {
            get
            {
                return Sheet.Cells.GetRowHeight(Row);
            }
            set
            {
                Sheet.Cells.SetRowHeight(Row, value);
            }
        }

        /// <summary>
        /// A new style object on each access, bound to this row.
        /// </summary>
        public IExcelRowStyle Style
        {
            get
            {
                return new ExcelRowStyle(this);
            }
        }
        #endregion

        #region IEnumerable<IExcelCell> Members

        /// <summary>
        /// Lazy: cells are fetched as the caller iterates. With maxColumns 4 it yields columns 0 to
        /// 3; with 0 it yields nothing.
        /// </summary>
        public IEnumerable<IExcelCell> Cells
        {
            get
            {
                for (int column = 0; column < MaxColumns; ++column)
                {
                    var cell = Sheet.Cells[Row, column];

                    yield return new ExcelCell(cell);
                }
            }
        }

        #endregion

    }
}
