/*
 * Exposes a worksheet's cells. The data extent and bulk export come straight from Aspose, and the
 * indexer wraps one cell in a new ExcelCell on each access.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Aspose.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells
{
    internal sealed class ExcelCellCollection : IExcelCellCollection
    {
        #region Private fields

        private readonly Worksheet Sheet;

        #endregion

        #region Constructor

        internal ExcelCellCollection(Worksheet sheet)
        {
            Sheet = sheet;
        }

        #endregion

        #region IExcelCellCollection Members

        public int MaxDataColumn
        {
            get
            {
                return Sheet.Cells.MaxDataColumn;
            }
        }

        public int MaxDataRow
        {
            get
            {
                return Sheet.Cells.MaxDataRow;
            }
        }

        public IExcelCell this[int row, int column]
        {
            get
            {
                var cell = Sheet.Cells[row, column];
                return new Cells.ExcelCell(cell);
            }
        }

        /// <summary>
        /// Copies a block of values into an array of totalRows by totalColumns. For example, (1, 0,
        /// 3, 2) gives a 3 by 2 array of rows 1 to 3 and columns 0 and 1.
        /// </summary>
        public object[,] ExportArray(
            int firstRow,
            int firstColumn,
            int totalRows,
            int totalColumns)
        {
            return this.Sheet.Cells.ExportArray(
                firstRow,
                firstColumn,
                totalRows,
                totalColumns);
        }

        #endregion

    }
}
