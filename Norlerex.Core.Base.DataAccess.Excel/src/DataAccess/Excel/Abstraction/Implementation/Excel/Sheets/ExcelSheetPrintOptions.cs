/*
 * Applies a fixed page layout to a worksheet when constructed (60 percent zoom, A4 portrait, set
 * margins, 600 quality, no gridlines or headings, comments printed in place) and then lets callers
 * set header and footer text per alignment. All settings go straight to the engine sheet's page
 * setup, so they persist with the workbook.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Sheets
{
    public class ExcelSheetPrintOptions : ISheetPrintOptions
    {
        private readonly Aspose.Cells.Worksheet Sheet;

        public ExcelSheetPrintOptions(Aspose.Cells.Worksheet sheet)
        {
            Sheet = sheet;

            var page = Sheet.PageSetup;

            page.Zoom = 60;
            page.IsHFAlignMargins = true;
            page.IsHFScaleWithDoc = true;
            page.BottomMargin = 0.78740155696868896;
            page.FooterMargin = 0.51181101799011219;
            page.HeaderMargin = 0.51181101799011219;
            page.LeftMargin = 0.78740155696868896;
            page.RightMargin = 0.78740155696868896;
            page.TopMargin = 0.98425197601318359;
            page.PaperSize = Aspose.Cells.PaperSizeType.PaperA4;
            page.Orientation = Aspose.Cells.PageOrientationType.Portrait;
            page.BlackAndWhite = false;
            page.PrintComments = Aspose.Cells.PrintCommentsType.PrintInPlace;
            page.PrintGridlines = false;
            page.PrintHeadings = false;
            page.PrintQuality = 600;
            page.FirstPageNumber = 1;
            page.CenterVertically = false;
        }

        public void AddFooter(HeaderFooterAlignment alignment, string content)
        {
            // For an enum, GetHashCode yields its underlying integer, which is passed as the
            // engine's section index, so the HeaderFooterAlignment values must match the engine's
            // left, center and right sections.
            Sheet.PageSetup.SetFooter(alignment.GetHashCode(), content);
        }

        public void AddHeader(HeaderFooterAlignment alignment, string content)
        {
            Sheet.PageSetup.SetHeader(alignment.GetHashCode(), content);
        }
    }
}
