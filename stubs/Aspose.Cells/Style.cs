// Stand-in for Aspose.Cells.Style, Font and the style enums (the package is not served; see
// README's stand-ins). A Style is a detached copy: GetStyle reads it from the ClosedXML cell style,
// SetStyle writes it back. Colours are System.Drawing colours; Color.Empty leaves a colour as it is.
using System;
using System.Collections.Generic;
using System.Drawing;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public enum BackgroundType
    {
        None = 0,
        Solid = 1,
        Gray50 = 2,
        Gray75 = 3,
        Gray25 = 4
    }

    public enum TextAlignmentType
    {
        Bottom = 0,
        Center = 1,
        General = 5,
        Justify = 6,
        Left = 7,
        Right = 8,
        Top = 9
    }

    public enum BorderType
    {
        LeftBorder = 1,
        RightBorder = 2,
        TopBorder = 4,
        BottomBorder = 8
    }

    public enum CellBorderType
    {
        None,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair
    }

    public class Font
    {
        public Color Color { get; set; } = Color.Black;
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public string Name { get; set; } = "Calibri";
        public int Size { get; set; } = 11;
    }

    public class Style
    {
        private readonly Dictionary<BorderType, KeyValuePair<CellBorderType, Color>> Borders = new Dictionary<BorderType, KeyValuePair<CellBorderType, Color>>();

        /// <summary>The colour behind a pattern.</summary>
        public Color BackgroundColor { get; set; }

        /// <summary>The pattern's colour; with <see cref="BackgroundType.Solid"/> the fill colour.</summary>
        public Color ForegroundColor { get; set; }

        public BackgroundType Pattern { get; set; }
        public TextAlignmentType HorizontalAlignment { get; set; } = TextAlignmentType.General;
        public TextAlignmentType VerticalAlignment { get; set; } = TextAlignmentType.Bottom;
        public bool IsTextWrapped { get; set; }

        /// <summary>Built-in number format id; <see cref="Custom"/>, when set, wins.</summary>
        public int Number { get; set; }

        public string Custom { get; set; }
        public Font Font { get; } = new Font();

        public void SetBorder(BorderType borderType, CellBorderType lineStyle, Color color) =>
            Borders[borderType] = new KeyValuePair<CellBorderType, Color>(lineStyle, color);

        internal static Style From(IXLStyle xl)
        {
            var solid = xl.Fill.PatternType == XLFillPatternValues.Solid;
            var style = new Style
            {
                Pattern = ToPattern(xl.Fill.PatternType),
                ForegroundColor = ToColor(solid ? xl.Fill.BackgroundColor : xl.Fill.PatternColor),
                BackgroundColor = ToColor(solid ? xl.Fill.PatternColor : xl.Fill.BackgroundColor),
                HorizontalAlignment = ToAlignment(xl.Alignment.Horizontal.ToString()),
                VerticalAlignment = ToAlignment(xl.Alignment.Vertical.ToString()),
                IsTextWrapped = xl.Alignment.WrapText,
                Number = Math.Max(0, xl.NumberFormat.NumberFormatId),
                Custom = xl.NumberFormat.Format
            };
            style.Font.Color = ToColor(xl.Font.FontColor);
            style.Font.IsBold = xl.Font.Bold;
            style.Font.IsItalic = xl.Font.Italic;
            style.Font.Name = xl.Font.FontName;
            style.Font.Size = (int)xl.Font.FontSize;
            return style;
        }

        internal void ApplyTo(IXLStyle xl)
        {
            xl.Fill.PatternType = Pattern == BackgroundType.Solid ? XLFillPatternValues.Solid
                : Pattern == BackgroundType.Gray50 ? XLFillPatternValues.MediumGray
                : Pattern == BackgroundType.Gray75 ? XLFillPatternValues.DarkGray
                : Pattern == BackgroundType.Gray25 ? XLFillPatternValues.LightGray
                : XLFillPatternValues.None;
            var solid = Pattern == BackgroundType.Solid;
            SetColor(solid ? BackgroundColor : ForegroundColor, color => xl.Fill.PatternColor = color);
            SetColor(solid ? ForegroundColor : BackgroundColor, color => xl.Fill.BackgroundColor = color);
            xl.Alignment.Horizontal = HorizontalAlignment == TextAlignmentType.Center ? XLAlignmentHorizontalValues.Center
                : HorizontalAlignment == TextAlignmentType.Justify ? XLAlignmentHorizontalValues.Justify
                : HorizontalAlignment == TextAlignmentType.Left ? XLAlignmentHorizontalValues.Left
                : HorizontalAlignment == TextAlignmentType.Right ? XLAlignmentHorizontalValues.Right
                : XLAlignmentHorizontalValues.General;
            xl.Alignment.Vertical = VerticalAlignment == TextAlignmentType.Center ? XLAlignmentVerticalValues.Center
                : VerticalAlignment == TextAlignmentType.Justify ? XLAlignmentVerticalValues.Justify
                : VerticalAlignment == TextAlignmentType.Top ? XLAlignmentVerticalValues.Top
                : XLAlignmentVerticalValues.Bottom;
            xl.Alignment.WrapText = IsTextWrapped;
            if (!string.IsNullOrEmpty(Custom)) xl.NumberFormat.Format = Custom;
            else if (Number >= 0) xl.NumberFormat.NumberFormatId = Number;
            SetColor(Font.Color, color => xl.Font.FontColor = color);
            xl.Font.Bold = Font.IsBold;
            xl.Font.Italic = Font.IsItalic;
            xl.Font.FontName = Font.Name;
            xl.Font.FontSize = Font.Size;
            foreach (var border in Borders)
            {
                var line = (XLBorderStyleValues)Enum.Parse(typeof(XLBorderStyleValues), border.Value.Key.ToString());
                var color = XLColor.FromColor(border.Value.Value);
                switch (border.Key)
                {
                    case BorderType.LeftBorder: xl.Border.LeftBorder = line; xl.Border.LeftBorderColor = color; break;
                    case BorderType.RightBorder: xl.Border.RightBorder = line; xl.Border.RightBorderColor = color; break;
                    case BorderType.TopBorder: xl.Border.TopBorder = line; xl.Border.TopBorderColor = color; break;
                    default: xl.Border.BottomBorder = line; xl.Border.BottomBorderColor = color; break;
                }
            }
        }

        private static void SetColor(Color color, Action<XLColor> set)
        {
            if (!color.IsEmpty) set(XLColor.FromColor(color));
        }

        private static Color ToColor(XLColor color) =>
            color.ColorType == XLColorType.Color ? color.Color : Color.Empty;

        private static BackgroundType ToPattern(XLFillPatternValues pattern) =>
            pattern == XLFillPatternValues.Solid ? BackgroundType.Solid
            : pattern == XLFillPatternValues.MediumGray ? BackgroundType.Gray50
            : pattern == XLFillPatternValues.DarkGray ? BackgroundType.Gray75
            : pattern == XLFillPatternValues.LightGray ? BackgroundType.Gray25
            : BackgroundType.None;

        private static TextAlignmentType ToAlignment(string name) =>
            Enum.TryParse(name, out TextAlignmentType alignment) ? alignment : TextAlignmentType.General;
    }
}
