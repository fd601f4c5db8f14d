using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Converters;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Licenses;

namespace Norlerex.Core.Base.DataAccess.Excel.Read
{
    /// <summary>
    /// Hauptklasse für das Einlesen von Excel-Dateien in VM-Listen.
    /// </summary>
    public class ExcelReader : IDisposable
    {
        private readonly List<IDataConverter> CustomConverters;
        private readonly IExcelWorkbook ExcelFile;
        private bool Disposed;

        /// <summary>
        /// Von welcher Zeile in Excel beginnt der Inhalt?
        /// </summary>
        public int ContentStartsAtRowIndex { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReader"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public ExcelReader(string filePath)
        {
            AsposeLicence.SetLicence();
            ExcelFile = new ExcelWorkBook(filePath);
            // Row 0 is taken as the header, so reading starts at row 1, as ExcelWriter writes it.
            ContentStartsAtRowIndex = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReader"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="customConverters">A list of user specific converters.</param>
        public ExcelReader(string filePath, List<IDataConverter> customConverters) : this(filePath)
        {
            // The path-only constructor leaves CustomConverters null; what that means is decided
            // by PocoConverter.
            CustomConverters = customConverters;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReader"/> class.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        public ExcelReader(Stream stream)
        {
            AsposeLicence.SetLicence();
            ExcelFile = new ExcelWorkBook(stream);
            ContentStartsAtRowIndex = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReader"/> class.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="customConverters">A list of user specific converters.</param>
        public ExcelReader(Stream stream, List<IDataConverter> customConverters) : this(stream)
        {
            CustomConverters = customConverters;
        }

        /// <summary>
        /// Liest die Exceldatei ein und erzeugt für jede Zeile in Excel ein Poco.
        /// </summary>
        /// <typeparam name="T">The destination type.</typeparam>
        /// <returns>A list with the pocos.</returns>
        public List<T> Read<T>() where T : class, new()
        {
            // With no sheets, a ReadException is thrown here before the first sheet is read.
            if (!ExcelFile.Sheets.Any())
            {
                throw new ReadException("Die Exceldatei enthält kein Tabellenblatt.");
            }

            //dann nehme das erste Tabellenblatt
            var sheetName = ExcelFile.Sheets.First().Name;
            return Read<T>(sheetName);
        }

        /// <summary>
        /// Liest die Exceldatei ein und erzeugt für jede Zeile in Excel ein Poco.
        /// </summary>
        /// <typeparam name="T">The destination type.</typeparam>
        /// <returns>A list with the pocos.</returns>
        public List<T> Read<T>(string worksheetName) where T : class, new()
        {
            // A new internal reader is built for each call; the annotations come from the static
            // cache for each T.
            var concreteReader = new ExcelReaderInternal<T>(ExcelFile, worksheetName, CustomConverters);
            // ContentStartsAtRowIndex is zero-based; rows before it are skipped.
            return concreteReader.Read(ContentStartsAtRowIndex);
        }

        /// <summary>
        /// Checkt, ob die Exceldatei ein Arbeitsblatt mit einem bestimmten Namen enthält.
        /// </summary>
        /// <param name="sheetName">The sheet name.</param>
        /// <returns><c>true</c> if document has sheet with name; otherwise, <c>false</c>.</returns>
        public bool HasWorkSheet(string sheetName)
        {
            return ExcelFile.Sheets.HasWorkSheet(sheetName);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Disposing the reader also closes the workbook, so records have to be read before
                // that.
                ExcelFile.Dispose();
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
