/*
 * Turns simple logging calls into message objects stamped with the local time and passes them to
 * the shared ExcelLogFileWriter, which writes each one into its sheet and saves the workbook. A
 * .NET exception is first flattened into one message per exception in its inner chain, and each of
 * those messages is written separately.
 */
using System;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Logging;
using Norlerex.Core.Base.Crosscutting.Logging.Model;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog
{
    /// <summary>
    /// Der Persistenz-Layer für ein Excel Exceptionlog.
    /// </summary>
    public class ExcelLoggingService : ILoggingService
    {
        /// <summary>
        /// Injected and never disposed by this class, so whoever created the writer controls when
        /// the workbook is released.
        /// </summary>
        private readonly ExcelLogFileWriter ExcelLogFileWriter;

        /// <summary>
        /// Ein neues Excel ExceptionLog
        /// </summary>
        public ExcelLoggingService(ExcelLogFileWriter excelLogFileWriter)
        {
            this.ExcelLogFileWriter = excelLogFileWriter;
        }

        public void AddException(string title, string message)
        {
            // Plain title and message pairs are logged as warnings with a new id; stack trace,
            // source and parent id are left at their defaults.
            var exception = new ExceptionMessage
            {
                ExceptionId = Guid.NewGuid(),
                Date = DateTime.Now,
                Classification = ExceptionClassification.Warning,
                Title = title,
                Message = message
            };

            ExcelLogFileWriter.AddException(exception);
        }

        public void AddException(Exception exception, string source = "")
        {
            // A new handler is created on every call because it collects messages in its own list;
            // reusing one would repeat the earlier exceptions.
            var exceptionalHandler = new RuntimeExceptionHandling();

            var exceptions = exceptionalHandler.GetRuntimeExceptionMessages(exception, source);

            // The writer saves the workbook once per message, so an exception with two nested
            // inner exceptions causes three saves.
            foreach (var item in exceptions)
            {
                ExcelLogFileWriter.AddException(item);
            }
        }

        public void AddNotification(string title, string message, params string[] parameters)
        {
            // With no extra arguments, parameters is an empty array and the list is empty; passing
            // null explicitly makes ToList throw.
            var notification = new NotificationMessage
            {
                Date = DateTime.Now,
                Title = title,
                Message = message,
                Parameters = parameters.ToList(),
            };

            ExcelLogFileWriter.AddNotification(notification);
        }

        public void AddDebug(string title, string message, params string[] parameters)
        {
            var notification = new DebugMessage
            {
                Date = DateTime.Now,
                Title = title,
                Message = message,
                Parameters = parameters.ToList(),
            };

            ExcelLogFileWriter.AddDebug(notification);
        }
    }
}
