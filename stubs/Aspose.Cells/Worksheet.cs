// Stand-in for Aspose.Cells.Worksheet and PageSetup (the package is not served; see README's
// stand-ins), handing on to a ClosedXML worksheet. Indices are zero-based, as the callers use them.
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public class Worksheet
    {
        internal readonly IXLWorksheet Xl;

        internal Worksheet(Workbook workbook, IXLWorksheet sheet)
        {
            Workbook = workbook;
            Xl = sheet;
        }

        public Workbook Workbook { get; }

        public string Name
        {
            get => Xl.Name;
            set => Xl.Name = value;
        }

        public bool IsVisible
        {
            get => Xl.Visibility == XLWorksheetVisibility.Visible;
            set => Xl.Visibility = value ? XLWorksheetVisibility.Visible : XLWorksheetVisibility.Hidden;
        }

        public void SetVisible(bool isVisible, bool ignoreError) => IsVisible = isVisible;

        public Cells Cells => new Cells(this);

        public PageSetup PageSetup => new PageSetup(Xl.PageSetup);

        public void AutoFitColumns() => Xl.ColumnsUsed().AdjustToContents();

        /// <summary>Freezes the rows above <paramref name="row"/> and the columns left of <paramref name="column"/>.</summary>
        public void FreezePanes(int row, int column, int freezedRows, int freezedColumns) => Xl.SheetView.Freeze(row, column);
    }

    public enum PaperSizeType
    {
        PaperA4 = 9
    }

    public enum PageOrientationType
    {
        Landscape,
        Portrait
    }

    public enum PrintCommentsType
    {
        PrintInPlace,
        PrintNoComments,
        PrintSheetEnd
    }

    /// <summary>Margins in inches; header and footer sections 0 = left, 1 = centre, 2 = right.</summary>
    public class PageSetup
    {
        private readonly IXLPageSetup Xl;

        internal PageSetup(IXLPageSetup pageSetup)
        {
            Xl = pageSetup;
        }

        public int Zoom { get => Xl.Scale; set => Xl.Scale = value; }
        public bool IsHFAlignMargins { get => Xl.AlignHFWithMargins; set => Xl.AlignHFWithMargins = value; }
        public bool IsHFScaleWithDoc { get => Xl.ScaleHFWithDocument; set => Xl.ScaleHFWithDocument = value; }
        public double TopMargin { get => Xl.Margins.Top; set => Xl.Margins.Top = value; }
        public double BottomMargin { get => Xl.Margins.Bottom; set => Xl.Margins.Bottom = value; }
        public double LeftMargin { get => Xl.Margins.Left; set => Xl.Margins.Left = value; }
        public double RightMargin { get => Xl.Margins.Right; set => Xl.Margins.Right = value; }
        public double HeaderMargin { get => Xl.Margins.Header; set => Xl.Margins.Header = value; }
        public double FooterMargin { get => Xl.Margins.Footer; set => Xl.Margins.Footer = value; }
        public PaperSizeType PaperSize { get => (PaperSizeType)Xl.PaperSize; set => Xl.PaperSize = (XLPaperSize)value; }

        public PageOrientationType Orientation
        {
            get => Xl.PageOrientation == XLPageOrientation.Landscape ? PageOrientationType.Landscape : PageOrientationType.Portrait;
            set => Xl.PageOrientation = value == PageOrientationType.Landscape ? XLPageOrientation.Landscape : XLPageOrientation.Portrait;
        }

        public bool BlackAndWhite { get => Xl.BlackAndWhite; set => Xl.BlackAndWhite = value; }

        public PrintCommentsType PrintComments
        {
            get => Xl.ShowComments == XLShowCommentsValues.AtEnd ? PrintCommentsType.PrintSheetEnd : Xl.ShowComments == XLShowCommentsValues.AsDisplayed ? PrintCommentsType.PrintInPlace : PrintCommentsType.PrintNoComments;
            set => Xl.ShowComments = value == PrintCommentsType.PrintSheetEnd ? XLShowCommentsValues.AtEnd : value == PrintCommentsType.PrintInPlace ? XLShowCommentsValues.AsDisplayed : XLShowCommentsValues.None;
        }

        public bool PrintGridlines { get => Xl.ShowGridlines; set => Xl.ShowGridlines = value; }
        public bool PrintHeadings { get => Xl.ShowRowAndColumnHeadings; set => Xl.ShowRowAndColumnHeadings = value; }

        public int PrintQuality
        {
            get => Xl.HorizontalDpi;
            set => Xl.HorizontalDpi = Xl.VerticalDpi = value;
        }

        public int FirstPageNumber { get => Xl.FirstPageNumber ?? 1; set => Xl.FirstPageNumber = value; }
        public bool CenterVertically { get => Xl.CenterVertically; set => Xl.CenterVertically = value; }

        public void SetHeader(int section, string headerScript) => Set(Xl.Header, section, headerScript);

        public void SetFooter(int section, string footerScript) => Set(Xl.Footer, section, footerScript);

        private static void Set(IXLHeaderFooter headerFooter, int section, string text)
        {
            var item = section == 0 ? headerFooter.Left : section == 1 ? headerFooter.Center : headerFooter.Right;
            item.Clear();
            item.AddText(text);
        }
    }
}
