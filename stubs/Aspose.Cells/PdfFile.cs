// Part of the Aspose.Cells stand-in (see README's stand-ins): prints the visible sheets to PDF with
// PDFsharp, page by page down the used rows, each cell's shown value in its column and row size,
// scaled by the sheet's print scale, within its margins, paper size and orientation. Fonts that
// the machine lacks come from PDFsharp's own fallback font resolver.
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

namespace Aspose.Cells
{
    internal static class PdfFile
    {
        /// <summary>Points per unit of Excel column width (one character of about 7 pixels).</summary>
        private const double PointsPerWidthUnit = 5.25;

        internal static void Write(XLWorkbook book, Stream stream)
        {
            GlobalFontSettings.FallbackFontResolver ??= new FailsafeFontResolver();
            var document = new PdfDocument();
            foreach (var sheet in book.Worksheets.Where(s => s.Visibility == XLWorksheetVisibility.Visible))
            {
                var used = sheet.RangeUsed(XLCellsUsedOptions.Contents);
                if (used == null) continue;
                var setup = sheet.PageSetup;
                var scale = (setup.Scale > 0 ? setup.Scale : 100) / 100.0;
                XGraphics graphics = null;
                PdfPage page = null;
                var y = 0.0;
                for (var row = used.FirstRow().RowNumber(); row <= used.LastRow().RowNumber(); row++)
                {
                    var height = sheet.Row(row).Height * scale;
                    if (page == null || y + height > page.Height.Point - setup.Margins.Bottom * 72)
                    {
                        graphics?.Dispose();
                        page = AddPage(document);
                        page.Size = setup.PaperSize == XLPaperSize.LetterPaper ? PageSize.Letter : PageSize.A4;
                        page.Orientation = setup.PageOrientation == XLPageOrientation.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                        graphics = XGraphics.FromPdfPage(page);
                        y = setup.Margins.Top * 72;
                    }

                    var x = setup.Margins.Left * 72;
                    for (var column = used.FirstColumn().ColumnNumber(); column <= used.LastColumn().ColumnNumber(); column++)
                    {
                        var width = sheet.Column(column).Width * PointsPerWidthUnit * scale;
                        var cell = sheet.Cell(row, column);
                        var text = new Cell(cell).StringValue;
                        if (text.Length > 0)
                        {
                            var font = cell.Style.Font;
                            var style = (font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
                            graphics.DrawString(text, new XFont(font.FontName, font.FontSize * scale, style), XBrushes.Black, new XRect(x + 1, y, width - 2, height), XStringFormats.CenterLeft);
                        }

                        x += width;
                    }

                    y += height;
                }

                graphics?.Dispose();
            }

            if (document.PageCount == 0)
            {
                AddPage(document);
            }

            document.Save(stream, false);
        }

        /// <summary>
        /// A new PDFsharp page asks for the current region, which Mono refuses for a neutral culture
        /// (the DCON Server's language "en"): the page is made under that culture's specific one.
        /// </summary>
        private static PdfPage AddPage(PdfDocument document)
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                if (culture.IsNeutralCulture) CultureInfo.CurrentCulture = CultureInfo.CreateSpecificCulture(culture.Name);
                return document.AddPage();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
