/*
 * Snapshot of one Aspose cell's style. The constructor copies the cell's current style into plain
 * properties, callers edit them, and ExcelCell.SetStyle writes them back through CopyTo. Setting a
 * property does not reach the cell. SetBorder alone writes straight to the cell, and it does so
 * apart from the snapshot's values.
 */
using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells
{
    internal sealed class ExcelCellStyle : IExcelCellStyle
    {
        #region Private fields

        private readonly Aspose.Cells.Cell Cell;

        #endregion

        #region Constructor

        internal ExcelCellStyle(Aspose.Cells.Cell cell)
        {
            Cell = cell;

            // Reads the cell's current style, so the properties start from what the cell already
            // has rather than from workbook defaults.
            Aspose.Cells.Style style = cell.GetStyle();

            BackgroundColor = ColorConverter.ToColor(style.BackgroundColor);
            ForegroundColor = ColorConverter.ToColor(style.ForegroundColor);
            // Enum casts go by underlying number. Each contract enum must keep the same values as
            // its Aspose counterpart for this constructor and CopyTo to agree.
            Pattern = (BackgroundType)style.Pattern;
            HorizontalAlignment = (TextAlignmentType)style.HorizontalAlignment;
            VerticalAlignment = (TextAlignmentType)style.VerticalAlignment;
            IsTextWrapped = style.IsTextWrapped;
            DisplayFormat = (DisplayFormat)style.Number;
            CustomFormat = style.Custom;

            Font = new ExcelFont(style.Font);
        }

        #endregion

        #region IExcelCellStyle Members

        public Color BackgroundColor
        {
            get;
            set;
        }

        public Color ForegroundColor
        {
            get;
            set;
        }

        public BackgroundType Pattern
        {
            get;
            set;
        }

        public TextAlignmentType HorizontalAlignment
        {
            get;
            set;
        }

        public TextAlignmentType VerticalAlignment
        {
            get;
            set;
        }

        public bool IsTextWrapped
        {
            get;
            set;
        }

        public DisplayFormat DisplayFormat
        {
            get;
            set;
        }

        public IFont Font
        {
            get;
        }

        public string CustomFormat
        {
            get;
            set;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the cell's style afresh, so pending edits on this snapshot are neither applied nor
        /// lost. The border lands on the cell at once and survives a later SetStyle, which does not
        /// touch borders.
        /// </summary>
        public void SetBorder(Aspose.Cells.BorderType borderType, Aspose.Cells.CellBorderType type, Color color)
        {

            Aspose.Cells.Style asposeStyle = Cell.GetStyle();

            asposeStyle.SetBorder(borderType, type, ColorConverter.ToAsposeColor(color));

            Cell.SetStyle(asposeStyle);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Overwrites each carried property of target and leaves anything else, such as borders,
        /// untouched. Font is always the ExcelFont set in the constructor, so its copy always runs.
        /// </summary>
        internal void CopyTo(Aspose.Cells.Style target)
        {
            target.BackgroundColor = ColorConverter.ToAsposeColor(BackgroundColor);
            target.ForegroundColor = ColorConverter.ToAsposeColor(ForegroundColor);
            target.Pattern = (Aspose.Cells.BackgroundType)Pattern;
            target.HorizontalAlignment = (Aspose.Cells.TextAlignmentType)HorizontalAlignment;
            target.VerticalAlignment = (Aspose.Cells.TextAlignmentType)VerticalAlignment;
            target.IsTextWrapped = IsTextWrapped;
            target.Number = (int)DisplayFormat;
            target.Custom = CustomFormat;

            (Font as ExcelFont)?.CopyTo(target.Font);
        }
        #endregion
    }
}
