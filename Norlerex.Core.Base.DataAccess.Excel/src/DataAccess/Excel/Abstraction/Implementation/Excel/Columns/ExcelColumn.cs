/*
 * One worksheet column by index. Single cells, the blank test and the width go straight to Aspose.
 * Cells walks the column from row 0 up to a row count fixed at construction, and Style returns an
 * ExcelColumnStyle that uses that walk to restyle each cell.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells;
using Aspose.Cells;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Columns
{
    internal sealed class ExcelColumn : IExcelColumn
    {

        #region Private fields

        /// <summary>
        /// Number of rows Cells yields; the indexer is not limited by it.
        /// </summary>
        private readonly int MaxRows;

        private readonly int Column;

        private readonly Aspose.Cells.Worksheet Sheet;

        #endregion

        #region Constructor

        public ExcelColumn(Aspose.Cells.Worksheet sheet, int column, int maxRows)
        {
            Sheet = sheet;
            Column = column;
            MaxRows = maxRows;
        }

        #endregion

        #region IExcelColumn Members

        public IExcelCell this[int row]
        {
            get
            {
                var cell = Sheet.Cells[row, Column];

                return new ExcelCell(cell);
            }
        }

        public bool IsBlank
        {
            get
            {
                // Asks Aspose whether the column at this column index holds no data.
                return Sheet.Cells.IsBlankColumn(Column);
            }
        }

        public double ColumnWidth
        {
            get
            {
                return Sheet.Cells.GetColumnWidth(Column);
            }
            set
            {
                Sheet.Cells.SetColumnWidth(Column, value);
            }
        }

        /// <summary>
        /// A new style object on each access; it holds this column, not a copy of its cells.
        /// </summary>
        public IExcelColumnStyle Style
        {
            get
            {
                return new ExcelColumnStyle(this);
            }
        }
        #endregion

        #region IEnumerable<IExcelCell> Members

        /// <summary>
        /// Lazy: each cell is fetched from the sheet as the caller iterates, so edits made during
        /// the walk are seen. With maxRows 5 it yields rows 0 to 4; with 0 it yields nothing.
        /// </summary>
        public IEnumerable<IExcelCell> Cells
        {
            get
            {
                for (int row = 0; row < MaxRows; ++row)
                {
                    var cell = Sheet.Cells[row, this.Column];

                    yield return new ExcelCell(cell);
                }
            }
        }

        #endregion

    }
}
