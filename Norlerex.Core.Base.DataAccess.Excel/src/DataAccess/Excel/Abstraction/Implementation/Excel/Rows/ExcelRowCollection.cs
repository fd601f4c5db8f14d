/*
 * Gives access to a sheet's rows. Sheet supplies the data extent, and each row is built over the
 * cells of AsposeSheet, with that extent's column count as its width.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Aspose.Cells;
using System.Collections;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Range = Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets.Range;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Rows
{
    internal sealed class ExcelRowCollection : IExcelRowCollection
    {
        #region Private fields

        private readonly Worksheet AsposeSheet;

        private readonly IExcelSheet Sheet;

        #endregion

        #region Constructor

        internal ExcelRowCollection(IExcelSheet sheet, Worksheet asposeSheet)
        {
            Sheet = sheet;
            AsposeSheet = asposeSheet;
        }

        #endregion

        #region IEnumerable<IExcelRow> Members

        /// <summary>
        /// DataRange is read once, when iteration begins. With 10 rows and 3 columns it yields rows
        /// 0 to 9, each walking columns 0, 1 and 2.
        /// </summary>
        public IEnumerator<IExcelRow> GetEnumerator()
        {
            Range displayRange = Sheet.DataRange;

            for (int row = 0; row < displayRange.Rows; row++)
            {
                yield return new ExcelRow(AsposeSheet, row, displayRange.Columns);
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IExcelRowCollection Members

        /// <summary>
        /// Reads DataRange on each access and accepts any index. A row past the extent is still
        /// built and walks the current column count.
        /// </summary>
        public IExcelRow this[int rowIndex]
        {
            get
            {
                return new ExcelRow(AsposeSheet, rowIndex, Sheet.DataRange.Columns);
            }
        }

        #endregion

    }
}
