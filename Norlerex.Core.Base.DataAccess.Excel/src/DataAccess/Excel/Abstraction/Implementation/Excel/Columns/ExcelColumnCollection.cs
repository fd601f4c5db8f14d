/*
 * Gives access to a sheet's columns. Sheet supplies the data extent, and each column is built over
 * the cells of AsposeSheet, with that extent's row count as its length.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Aspose.Cells;
using System.Collections;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Range = Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets.Range;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Columns
{
    internal sealed class ExcelColumnCollection : IExcelColumnCollection
    {
        #region Private fields

        private readonly Worksheet AsposeSheet;

        private readonly IExcelSheet Sheet;

        #endregion

        #region Constructor

        internal ExcelColumnCollection(IExcelSheet sheet, Worksheet asposeSheet)
        {
            Sheet = sheet;
            AsposeSheet = asposeSheet;
        }

        #endregion

        #region IEnumerable<IExcelColumn> Members

        /// <summary>
        /// DataRange is read once, when iteration begins. With 3 columns and 10 rows it yields
        /// columns 0, 1 and 2, each walking rows 0 to 9.
        /// </summary>
        public IEnumerator<IExcelColumn> GetEnumerator()
        {
            Range displayRange = Sheet.DataRange;

            for (int column = 0; column < displayRange.Columns; column++)
            {
                yield return new ExcelColumn(AsposeSheet, column, displayRange.Rows);
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IExcelColumnCollection Members

        /// <summary>
        /// Reads DataRange on each access and accepts any index. A column past the extent is still
        /// built and walks the current row count.
        /// </summary>
        public IExcelColumn this[int columnIndex]
        {
            get
            {
                return new ExcelColumn(AsposeSheet, columnIndex, Sheet.DataRange.Rows);
            }
        }

        #endregion

    }
}
