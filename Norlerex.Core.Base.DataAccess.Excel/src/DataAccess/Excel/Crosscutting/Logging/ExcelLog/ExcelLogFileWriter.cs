using System;
using System.IO;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters;
using Norlerex.Core.Base.DataAccess.FileSystem;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog
{
    /// <summary>
    /// Schreibt in ein XLSX Dokument bestimmte Informationen der vorhanden Arbeitsmappe /-blätter wie z.B. Exception.
    /// </summary>
    public class ExcelLogFileWriter : IDisposable
    {
        /// <summary>
        /// The lock is static, so it is shared by all instances; the file is saved once per message
        /// while it is held.
        /// </summary>
        private static readonly object LockObject = new object();
        private readonly DebugPersistence DebugPersistence;
        private readonly ExceptionPersistence ExceptionPersistence;
        private readonly string FullFilePath;
        private readonly NotificationPersistence NotificationPersistence;
        private readonly IExcelWorkbook WorkBook;
        private bool Disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelLogFileWriter"/> class.
        /// </summary>
        /// <param name="persistenceLocation">Der Speicherort.</param>
        /// <param name="fileName">Name Errorlog.xlsx.</param>
        public ExcelLogFileWriter(NorlerexFolders persistenceLocation, string fileName)
        {
            // Creates the file from the template if it does not exist, then holds it open for the
            // whole lifetime of the writer.
            FullFilePath = persistenceLocation.GetFullPathFor(fileName);
            WorkBook = GetWorkBook();
            DebugPersistence = new DebugPersistence(WorkBook);
            ExceptionPersistence = new ExceptionPersistence(WorkBook);
            NotificationPersistence = new NotificationPersistence(WorkBook);
        }

        /// <summary>
        /// Gets the work book.
        /// </summary>
        private IExcelWorkbook GetWorkBook()
        {
            // The template has to supply the Debug, exception and notification sheets that the
            // persistence classes look up by name.
            if (!File.Exists(FullFilePath))
            {
                File.WriteAllBytes(FullFilePath, ExcelResources.ErrorLogTemplate);
            }

            return new ExcelWorkBook(FullFilePath);
        }

        /// <summary>
        /// Fügt einen Eintrag in die Debug-Tabelle ein.
        /// </summary>
        /// <param name="message">Die Nachricht.</param>
        public void AddDebug(DebugMessage message)
        {
            lock (LockObject)
            {
                DebugPersistence.Save(message);
                // The workbook is saved after every entry, so an entry survives a crash, at the
                // cost of writing the full file each time.
                WorkBook.Save(FullFilePath);
            }
        }

        /// <summary>
        /// Fügt eine Exception der Excel-Datei hinzu.
        /// </summary>
        /// <param name="exception">Die Exception.</param>
        public void AddException(ExceptionMessage exception)
        {
            lock (LockObject)
            {
                ExceptionPersistence.Save(exception);
                WorkBook.Save(FullFilePath);
            }
        }

        /// <summary>
        /// Fügt eine Notification der Excel datei hinzu
        /// </summary>
        /// <param name="notification">Die Notification to add</param>
        public void AddNotification(NotificationMessage notification)
        {
            lock (LockObject)
            {
                NotificationPersistence.Save(notification);
                WorkBook.Save(FullFilePath);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // The null check allows Dispose after a constructor that failed partway.
                WorkBook?.Dispose();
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
