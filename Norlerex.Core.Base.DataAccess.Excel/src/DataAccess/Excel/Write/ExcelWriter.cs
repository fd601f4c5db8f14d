using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Converters;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Licenses;
using Norlerex.Core.Base.DataAccess.Excel.Write.Saver;

namespace Norlerex.Core.Base.DataAccess.Excel.Write
{
    /// <summary>
    /// Hauptklasse für das Schreiben von Excel-Dateien auf Basis von Listen von bestimmten POCOs.
    /// </summary>
    public class ExcelWriter : IDisposable
    {
        private readonly ExcelWriterInternal Writer;
        private bool Disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelWriter"/> class.
        /// </summary>
        private ExcelWriter()
        {
            // Sets the Aspose licence before any workbook is created by this writer.
            AsposeLicence.SetLicence();
            // The culture is read here, before the public constructors build the internal writer,
            // so the internal writer always gets the current UI culture; setting Language
            // afterwards does not reach it.
            Language = CultureInfo.CurrentUICulture;
            ShouldOptimizeLayout = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelWriter"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public ExcelWriter(string filePath) : this()
        {
            // Starts with no custom converters, so only the converters built into PocoConverter
            // are used.
            Writer = new ExcelWriterInternal(new FileExcelSaver(filePath), Language, new List<IDataConverter>());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelWriter"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public ExcelWriter(MemoryStream stream) : this()
        {
            // The sheets are copied into this stream on Save and its position is then reset to 0.
            Writer = new ExcelWriterInternal(new StreamExcelSaver(stream), Language, new List<IDataConverter>());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelWriter"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="customConverters">A list of user specific converters.</param>
        public ExcelWriter(string filePath, List<IDataConverter> customConverters) : this()
        {
            Writer = new ExcelWriterInternal(new FileExcelSaver(filePath), Language, customConverters);
        }

        /// <summary>
        /// Legt fest, ob auf die erzeugte Excel Datei das Layout angepasst werden soll, was konkret bedeutet,
        /// dass die Spaltenanzahl angepasst wird ("AutoFit").
        /// </summary>
        /// <value><c>true</c> if [should optimize layout]; otherwise, <c>false</c>.</value>
        public bool ShouldOptimizeLayout { get; set; }

        /// <summary>
        /// Die Sprach-/Kulturabhängigkeit des Exceldokuments.
        /// </summary>
        /// <value>The language.</value>
        public CultureInfo Language { get; set; }

        /// <summary>
        /// Writes a worksheet listing its source data.
        /// </summary>
        /// <param name="workSheetName">Name of the sheet.</param>
        /// <param name="content">The content.</param>
        public void AddWorkSheet<T>(string workSheetName, List<T> content) where T : class, new()
        {
            // Each call adds a new sheet; the name has to be unique within the workbook.
            Writer.Write(workSheetName, content, ShouldOptimizeLayout);
        }

        /// <summary>
        /// Speichert die Excelmappe, resp. den Writer.
        /// </summary>
        public void Save()
        {
            // Nothing is written to the target until Save is called; sheets added after Save are
            // only written by a later Save.
            Writer.Save();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return at once, so the workbook is disposed only once.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                Writer.Dispose();
            }

            Disposed = true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
