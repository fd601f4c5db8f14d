/*
 * Holds an editable style for an Aspose range. The constructor fills the properties from a new
 * workbook style, callers change them, and SetStyle copies them into that style and applies it to
 * the range. SetBorder edits the same held style and applies it at once, so border changes and any
 * values copied by an earlier SetStyle stay in it for later calls. Setting a property alone
 * changes nothing in the workbook.
 */
using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.CellRanges
{
    internal class ExcelCellRangeStyle : IExcelCellStyle
    {
        #region Private fields

        private readonly Aspose.Cells.Range CellRange;
        /// <summary>
        /// Created by the workbook rather than read from the range, so the starting values are
        /// those of a new workbook style, not the range's current formatting.
        /// </summary>
        private readonly Aspose.Cells.Style RangeStyle;

        #endregion

        #region Constructor

        internal ExcelCellRangeStyle(Aspose.Cells.Range cellRange)
        {
            CellRange = cellRange;

            RangeStyle = cellRange.Worksheet.Workbook.CreateStyle();

            BackgroundColor = ColorConverter.ToColor(RangeStyle.BackgroundColor);
            ForegroundColor = ColorConverter.ToColor(RangeStyle.ForegroundColor);
            // Enum casts go by underlying number, so each contract enum member must share its
            // value with the Aspose member it stands for. The same holds for the casts back in
            // SetStyle.
            Pattern = (BackgroundType)RangeStyle.Pattern;
            HorizontalAlignment = (TextAlignmentType)RangeStyle.HorizontalAlignment;
            VerticalAlignment = (TextAlignmentType)RangeStyle.VerticalAlignment;
            IsTextWrapped = RangeStyle.IsTextWrapped;
            DisplayFormat = (DisplayFormat)RangeStyle.Number;
            CustomFormat = RangeStyle.Custom;

            // Font is a separate snapshot; its changes reach the workbook only through the CopyTo
            // call in SetStyle.
            Font = new ExcelFont(RangeStyle.Font);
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

        public void SetBorder(Aspose.Cells.BorderType borderType, Aspose.Cells.CellBorderType type, Color color)
        {
            RangeStyle.SetBorder(borderType, type, ColorConverter.ToAsposeColor(color));
            // Applies the whole held style, not only the border. Property changes not yet passed
            // through SetStyle are not included.
            CellRange.SetStyle(RangeStyle);
        }

        #endregion

        internal void SetStyle()
        {
            RangeStyle.BackgroundColor = ColorConverter.ToAsposeColor(BackgroundColor);
            RangeStyle.ForegroundColor = ColorConverter.ToAsposeColor(ForegroundColor);
            RangeStyle.Pattern = (Aspose.Cells.BackgroundType)Pattern;
            RangeStyle.HorizontalAlignment = (Aspose.Cells.TextAlignmentType)HorizontalAlignment;
            RangeStyle.VerticalAlignment = (Aspose.Cells.TextAlignmentType)VerticalAlignment;
            RangeStyle.IsTextWrapped = IsTextWrapped;
            RangeStyle.Number = (int)DisplayFormat;
            RangeStyle.Custom = CustomFormat;

            ExcelFont excelFont = Font as ExcelFont;
            excelFont?.CopyTo(RangeStyle.Font);

            CellRange.SetStyle(RangeStyle);
        }
    }
}
