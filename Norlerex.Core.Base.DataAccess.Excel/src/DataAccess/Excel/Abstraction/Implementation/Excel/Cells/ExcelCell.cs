/*
 * Thin wrapper over one Aspose cell. Values and formula pass straight through. Styling works by
 * taking an ExcelCellStyle snapshot with GetStyle, editing it, and writing it back with SetStyle.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Aspose.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells
{
    internal sealed class ExcelCell : IExcelCell
    {
        #region Private fields

        private readonly Aspose.Cells.Cell Cell;

        #endregion

        #region Constructor

        public ExcelCell(Aspose.Cells.Cell cell)
        {
            Cell = cell;
        }
        #endregion

        #region IExcelCell Members

        public string Name
        {
            get
            {
                return Cell.Name;
            }
        }

        public int Row
        {
            get
            {
                return Cell.Row;
            }
        }

        public int Column
        {
            get
            {
                return Cell.Column;
            }
        }

        public string StringValue
        {
            get
            {
                return Cell.StringValue;
            }
            set
            {
                // The string is stored as the cell's value; reading StringValue returns Aspose's
                // text form of whatever value the cell holds.
                Cell.Value = value;
            }
        }

        public object Value
        {
            get
            {
                return Cell.Value;
            }
            set
            {
                Cell.Value = value;
            }
        }

        public string Formula
        {
            get
            {
                return Cell.Formula;
            }
            set
            {
                Cell.Formula = value;
            }
        }

        public IExcelCellStyle GetStyle()
        {
            return new Cells.ExcelCellStyle(Cell);
        }

        public void SetCustomStyle(string styleFormat)
        {
            // Changes only the custom format and keeps every other part of the cell's current
            // style.
            Style style = Cell.GetStyle();
            style.Custom = styleFormat;
            Cell.SetStyle(style);
        }

        /// <summary>
        /// Expects an ExcelCellStyle, such as one from GetStyle of any cell. Its values overlay
        /// this cell's current style, so parts the snapshot does not carry, such as borders, stay
        /// as they were.
        /// </summary>
        public void SetStyle(IExcelCellStyle style)
        {
            Style asposeStyle = Cell.GetStyle();
            (style as Cells.ExcelCellStyle).CopyTo(asposeStyle);

            Cell.SetStyle(asposeStyle);
        }
        #endregion

    }
}
