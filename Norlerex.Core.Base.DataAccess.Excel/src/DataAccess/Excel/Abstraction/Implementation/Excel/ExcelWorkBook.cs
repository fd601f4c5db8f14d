/*
 * Wraps an engine workbook behind IExcelWorkbook, loading it from a file or stream with general or
 * CSV options and saving it to files or memory streams. Every constructor chains to the
 * parameterless one, which sets the licence and builds an empty workbook; the loading constructors
 * then replace that workbook with the loaded one. Sheets hands out a new collection wrapper on
 * each access, all over the single engine workbook, and Dispose releases that workbook.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Licenses;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel
{
    public class ExcelWorkBook : IExcelWorkbook
    {
        private readonly Aspose.Cells.Workbook Workbook;
        private bool Disposed;

        /// <summary>
        /// ExcelFormat is converted by plain numeric cast here and in the format-taking save
        /// methods, so its values must line up with the engine's format enums.
        /// </summary>
        public ExcelFormat FileFormat => (ExcelFormat)this.Workbook.FileFormat;
        public IExcelWorkSheetCollection Sheets => new ExcelWorkSheetCollection(this.Workbook);

        public ExcelWorkBook()
        {
            // The licence and code-page encodings are set before any engine workbook is built,
            // including the ones the loading constructors create after this constructor returns.
            AsposeLicence.SetLicence();
            this.Workbook = new Aspose.Cells.Workbook();
            // A new engine workbook starts with one default sheet; removing it leaves a blank
            // workbook with no sheets, so callers add sheets by name.
            this.Workbook.Worksheets.RemoveAt(0);
        }

        public ExcelWorkBook(string file) : this(file, new LoadOptions())
        {
        }

        public ExcelWorkBook(Stream stream) : this(stream, new LoadOptions())
        {
        }

        public ExcelWorkBook(string file, LoadOptions loadOptions) : this()
        {
            // The chained constructor has already run, so the licence is set; the readonly field
            // is reassigned here with the loaded workbook.
            this.Workbook = new Aspose.Cells.Workbook(file, loadOptions.AsAsposeLoadOptions);
        }

        public ExcelWorkBook(Stream stream, LoadOptions loadOptions) : this()
        {
            this.Workbook = new Aspose.Cells.Workbook(stream, loadOptions.AsAsposeLoadOptions);
        }

        public ExcelWorkBook(string file, CsvLoadOptions csvLoadOptions) : this()
        {
            this.Workbook =
                new Aspose.Cells.Workbook(file, csvLoadOptions.AsAsposeTextLoadOptions());
        }

        public ExcelWorkBook(Stream stream, CsvLoadOptions csvLoadOptions) : this()
        {
            this.Workbook =
                new Aspose.Cells.Workbook(stream, csvLoadOptions.AsAsposeTextLoadOptions());
        }

        public void Save(string fileName)
        {
            this.Workbook.Save(fileName);
        }

        public void Save(string fileName, ExcelFormat format)
        {
            this.Workbook.Save(fileName, (Aspose.Cells.SaveFormat)format);
        }

        public void Save(string fileName, CsvSaveOptions options)
        {
            // Only Separator and Encoding are taken from the caller's options; the format is fixed
            // to CSV.
            var saveOptions = new Aspose.Cells.TxtSaveOptions(Aspose.Cells.SaveFormat.Csv)
            { Separator = options.Separator, Encoding = options.Encoding };

            this.Workbook.Save(fileName, saveOptions);
        }

        public void CalculateFormula()
        {
            this.Workbook.CalculateFormula();
        }

        public MemoryStream SaveToStream()
        {
            return this.Workbook.SaveToStream();
        }

        public MemoryStream SaveToStream(ExcelFormat format)
        {
            var stream = new MemoryStream();
            this.Workbook.Save(stream, (Aspose.Cells.SaveFormat)format);
            // Rewinds the stream so the caller can read the saved bytes from the start without
            // seeking.
            stream.Position = 0;
            return stream;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.Disposed)
            {
                if (disposing)
                {
                    this.Workbook.Dispose();
                }
            }
            // The flag is set even when called with disposing false, so a later Dispose(true) will
            // not release the engine workbook.
            this.Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
