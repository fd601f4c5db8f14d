/*
 * Plain copy of an Aspose font's color, bold, italic, name and size. The constructor takes the
 * values and callers edit the properties. CopyTo writes all five into a target font, which the
 * style classes call when a style is applied.
 */
using Aspose.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using System.Drawing;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Cells
{
    internal sealed class ExcelFont : IFont
    {
        public ExcelFont(Aspose.Cells.Font font)
        {
            Color = ColorConverter.ToColor(font.Color);
            IsBold = font.IsBold;
            IsItalic = font.IsItalic;
            Name = font.Name;
            Size = font.Size;
        }

        public Color Color
        {
            get;
            set;
        }

        public bool IsBold
        {
            get;
            set;
        }

        public bool IsItalic
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int Size
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing is merged: each of the five values replaces the one in the target.
        /// </summary>
        internal void CopyTo(Aspose.Cells.Font target)
        {
            target.Color = ColorConverter.ToAsposeColor(Color);
            target.IsBold = IsBold;
            target.IsItalic = IsItalic;
            target.Name = Name;
            target.Size = Size;
        }
    }
}
