/*
 * Appends debug, exception and notification messages to an Excel workbook on disk, creating the
 * file from an embedded template when it is missing. The constructor resolves the path, opens the
 * workbook once and hands that one workbook to three persistence objects, one per message kind.
 * Each Add method saves the message through its persistence object, then writes the whole workbook
 * back to the same path. Both steps run under one static lock shared by every instance, so saves
 * from all writers in the process are serialized.
 */
#region

using System;
using Norlerex.Core.Base.Crosscutting.Logging.ExcelLog.TableWriters;
using Norlerex.Core.Base.DataAccess.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using System.IO;

#endregion

namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog
{
    public class ExcelLogFileWriter : IDisposable
    {
        /// <summary>
        /// Static rather than per instance, so writers targeting different files still wait on each
        /// other.
        /// </summary>
        private static readonly object LockObject = new object();
        private readonly DebugPersistence DebugPersistence;
        private readonly ExceptionPersistence ExceptionPersistence;
        private readonly string FullFilePath;
        private readonly NotificationPersistence NotificationPersistence;
        private readonly IExcelWorkbook WorkBook;
        private bool Disposed;

        public ExcelLogFileWriter(NorlerexFolders persistenceLocation, string fileName)
        {
            // FullFilePath must be assigned before GetWorkBook runs, because that method reads it.
            FullFilePath = persistenceLocation.GetFullPathFor(fileName);
            WorkBook = GetWorkBook();

            DebugPersistence = new DebugPersistence(WorkBook);
            ExceptionPersistence = new ExceptionPersistence(WorkBook);
            NotificationPersistence = new NotificationPersistence(WorkBook);
        }

        private IExcelWorkbook GetWorkBook()
        {
            // An existing file is reused as is; the template is written only for a new log.
            if (!File.Exists(FullFilePath))
            {
                File.WriteAllBytes(FullFilePath, ExcelResources.ErrorLogTemplate);
            }
            return new ExcelWorkBook(FullFilePath);
        }


        public void AddDebug(DebugMessage message)
        {
            lock (LockObject)
            {
                DebugPersistence.Save(message);
                // Saving after every message writes the whole workbook each time rather than
                // batching.
                WorkBook.Save(FullFilePath);
            }
        }

        public void AddException(ExceptionMessage exception)
        {
            lock (LockObject)
            {
                ExceptionPersistence.Save(exception);
                WorkBook.Save(FullFilePath);
            }
        }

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
            if (!Disposed)
            {
                if (disposing)
                {
                    ((IDisposable) WorkBook)?.Dispose();
                }
            }
            // Set on every call, including disposing false, so only the first Dispose call can
            // release the workbook.
            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
