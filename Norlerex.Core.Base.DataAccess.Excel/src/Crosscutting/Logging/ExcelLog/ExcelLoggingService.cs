/*
 * Turns logging calls into message objects stamped with the local time and passes each one to
 * ExcelLogFileWriter. Manual exceptions, notifications and debug entries each become one message.
 * A thrown exception is expanded by RuntimeExceptionHandling into one message per exception in its
 * inner-exception chain, and each of those is written separately.
 */
using System;

using Norlerex.Core.Base.Crosscutting.Logging.Model;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using System.Linq;

namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog
{
    public class ExcelLoggingService : ILoggingService
    {
        private readonly ExcelLogFileWriter ExcelLogFileWriter;

        public ExcelLoggingService(ExcelLogFileWriter excelLogFileWriter)
        {
            ExcelLogFileWriter = excelLogFileWriter;
        }




        public void AddException(string title, string message)
        {
            var exMessage = new ExceptionMessage();
            // A new id per call; manual exceptions have no parent, so ParentId keeps its default.
            exMessage.ExceptionId = Guid.NewGuid();
            exMessage.Date = DateTime.Now;
            exMessage.Classification = ExceptionClassification.Manually;
            exMessage.Title = title;
            exMessage.Message = message;
            ExcelLogFileWriter.AddException(exMessage);
        }


        public void AddException(Exception exception,string source = "")
        {
            // A fresh instance is needed for each call because it collects messages in a list;
            // reusing one would append this exception's messages to those of earlier calls.
            var exceptionHandling = new RuntimeExceptionHandling();
            var messages = exceptionHandling.GetRuntimeExceptionMessages(exception,source);
            foreach (var message in messages)
            {
                ExcelLogFileWriter.AddException(message);
            }
        }

        public void AddNotification(string title, string message, params string[] parameters)        {     
            var notificationMessage = new NotificationMessage();
            notificationMessage.Date = DateTime.Now;
            notificationMessage.Title = title;
            notificationMessage.Message = message;
            // The params array is copied into a list; with no extra arguments it yields an empty
            // list.
            notificationMessage.Parameters = parameters.ToList();
            ExcelLogFileWriter.AddNotification(notificationMessage);
        }

        public void AddDebug(string title, string message, params string[] parameters)
        {
            var debugMessage = new DebugMessage();
            debugMessage.Date = DateTime.Now;
            debugMessage.Title = title;
            debugMessage.Message = message;
            debugMessage.Parameters = parameters.ToList();
            ExcelLogFileWriter.AddDebug(debugMessage);
        }


    }


}
