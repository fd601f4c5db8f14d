/*
 * Contracts for cell formatting: colors, fill pattern, alignment, wrapping, display format and
 * font, plus a custom format string.
 */
using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells
{
    public interface IExcelCellStyle
    {
        Color BackgroundColor { get; set; }

        Color ForegroundColor { get; set; }

        BackgroundType Pattern { get; set; }

        TextAlignmentType HorizontalAlignment { get; set; }

        TextAlignmentType VerticalAlignment { get; set; }

        bool IsTextWrapped { get; set; }

        DisplayFormat DisplayFormat { get; set; }

        /// <summary>
        /// Font has only a getter, so font settings are changed through the returned object rather
        /// than by replacing it.
        /// </summary>
        IFont Font { get; }

        string CustomFormat { get; set; }
    }

    public interface IFont
    {
        Color Color { get; set; }

        bool IsBold { get; set; }

        bool IsItalic { get; set; }

        string Name { get; set; }

        int Size { get; set; }
    }
}
