// Stand-in for Aspose.Cells.Workbook and its worksheet collection (the package is not served;
// see README's stand-ins). xlsx is read and written by ClosedXML, csv and tab-delimited text by
// TextFile beside this file, pdf by PdfFile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public class Workbook : IDisposable
    {
        internal XLWorkbook Xl;

        /// <summary>A new workbook holds one empty sheet, "Sheet1".</summary>
        public Workbook()
        {
            Xl = new XLWorkbook();
            Xl.AddWorksheet("Sheet1");
            FileFormat = FileFormatType.Xlsx;
        }

        public Workbook(string file) : this(file, new LoadOptions())
        {
        }

        public Workbook(string file, LoadOptions loadOptions)
        {
            Load(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file), loadOptions);
        }

        public Workbook(Stream stream, LoadOptions loadOptions)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            Load(copy.ToArray(), "Sheet1", loadOptions);
        }

        public FileFormatType FileFormat { get; private set; }

        public WorksheetCollection Worksheets => new WorksheetCollection(this);

        /// <summary>This stand-in does not read VBA projects: the module list is always empty.</summary>
        public VbaProject VbaProject { get; } = new VbaProject();

        private void Load(byte[] content, string textSheetName, LoadOptions options)
        {
            var isZip = content.Length > 3 && content[0] == 'P' && content[1] == 'K' && content[2] == 3 && content[3] == 4;
            var format = options.LoadFormat == LoadFormat.Auto ? (isZip ? LoadFormat.Xlsx : LoadFormat.Csv) : options.LoadFormat;
            if (format == LoadFormat.Xlsx)
            {
                Xl = new XLWorkbook(new MemoryStream(content));
                FileFormat = FileFormatType.Xlsx;
                return;
            }

            var textOptions = options as TxtLoadOptions ?? new TxtLoadOptions { Separator = format == LoadFormat.TabDelimited ? '\t' : ',' };
            Xl = new XLWorkbook();
            TextFile.Read(Xl.AddWorksheet(textSheetName), content, textOptions);
            FileFormat = format == LoadFormat.TabDelimited ? FileFormatType.TabDelimited : FileFormatType.Csv;
        }

        /// <summary>The format follows the file extension: .csv, .pdf, otherwise xlsx.</summary>
        public void Save(string fileName)
        {
            var extension = Path.GetExtension(fileName).ToLowerInvariant();
            Save(fileName, extension == ".csv" ? SaveFormat.Csv : extension == ".pdf" ? SaveFormat.Pdf : SaveFormat.Xlsx);
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            using var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            Save(stream, saveFormat);
        }

        public void Save(string fileName, SaveOptions saveOptions)
        {
            var textOptions = saveOptions as TxtSaveOptions ?? new TxtSaveOptions(saveOptions.SaveFormat);
            using var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            TextFile.Write(ActiveSheet(), stream, textOptions.Separator, textOptions.Encoding);
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case SaveFormat.Auto:
                case SaveFormat.Xlsx:
                    SaveToStream().WriteTo(stream);
                    break;
                case SaveFormat.Csv:
                case SaveFormat.TabDelimited:
                    TextFile.Write(ActiveSheet(), stream, saveFormat == SaveFormat.Csv ? ',' : '\t', System.Text.Encoding.UTF8);
                    break;
                case SaveFormat.Pdf:
                    PdfFile.Write(Xl, stream);
                    break;
                default:
                    throw new NotSupportedException("Saving as " + saveFormat + " is not supported by this stand-in.");
            }
        }

        /// <summary>xlsx. ClosedXML keeps the stream it saved to for later saves, so it always gets its own.</summary>
        public MemoryStream SaveToStream()
        {
            var own = new MemoryStream();
            Xl.SaveAs(own);
            return new MemoryStream(own.ToArray());
        }

        public void CalculateFormula()
        {
            Xl.RecalculateAllFormulas();
        }

        public Style CreateStyle() => new Style();

        private IXLWorksheet ActiveSheet() => Xl.Worksheets.FirstOrDefault(s => s.TabActive) ?? Xl.Worksheet(1);

        public void Dispose()
        {
            Xl.Dispose();
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook Book;

        internal WorksheetCollection(Workbook book)
        {
            Book = book;
        }

        public Worksheet this[int index] => new Worksheet(Book, Book.Xl.Worksheet(index + 1));

        public Worksheet Add(string sheetName) => new Worksheet(Book, Book.Xl.AddWorksheet(sheetName));

        /// <summary>Copies the named sheet behind the last one as "name (2)" and returns its index.</summary>
        public int AddCopy(string sheetName)
        {
            var number = 2;
            while (Book.Xl.Worksheets.Contains($"{sheetName} ({number})"))
            {
                number++;
            }

            Book.Xl.Worksheet(sheetName).CopyTo($"{sheetName} ({number})");
            return Book.Xl.Worksheets.Count - 1;
        }

        public void RemoveAt(int index) => Book.Xl.Worksheet(index + 1).Delete();

        public void Clear()
        {
            foreach (var sheet in Book.Xl.Worksheets.ToList())
            {
                sheet.Delete();
            }
        }

        public IEnumerator<Worksheet> GetEnumerator() =>
            Book.Xl.Worksheets.Select(sheet => new Worksheet(Book, sheet)).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VbaProject
    {
        public List<VbaModule> Modules { get; } = new List<VbaModule>();
    }

    public class VbaModule
    {
        public string Codes { get; set; }
    }
}
