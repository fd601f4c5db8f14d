/*
 * Flattens an exception and its chain of inner exceptions into a list of hard-error messages.
 * Recursion walks the chain: the outermost exception gets an empty ParentId, and every inner one
 * gets the outermost exception's id. Each message is added after its recursive call returns, so
 * the innermost exception ends up first and the outermost last.
 */
using System;
using System.Collections.Generic;
using Norlerex.Core.Base.Crosscutting.Logging.Model;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog
{
    public class RuntimeExceptionHandling
    {
        /// <summary>
        /// The list is kept for the instance's whole lifetime, so a second
        /// GetRuntimeExceptionMessages call also returns the first call's messages.
        /// </summary>
        private readonly List<ExceptionMessage> ExceptionMessages;

        public RuntimeExceptionHandling() => ExceptionMessages = new List<ExceptionMessage>();

        public List<ExceptionMessage> GetRuntimeExceptionMessages(Exception exception, string source)
        {
            CreateExceptionMessagesList(exception, source);
            return ExceptionMessages;
        }

        /// <summary>
        /// The default Guid.Empty marks the outermost exception.
        /// </summary>
        private void CreateExceptionMessagesList(Exception exception, string source, Guid parentId = new Guid())
        {
            var exceptionMessage = new ExceptionMessage();
            var guid = Guid.NewGuid();

            exceptionMessage.ExceptionId = guid;
            exceptionMessage.Date = DateTime.Now;
            exceptionMessage.Classification = ExceptionClassification.HardError;
            exceptionMessage.Title = exception.GetType().ToString();
            exceptionMessage.Message = exception.Message;
            exceptionMessage.StackTrace = exception.StackTrace;
            exceptionMessage.Source = source;

            exceptionMessage.ParentId = parentId;

            if (exception.InnerException != null)
            {
                exceptionMessage.HasInnerException = true;
                // For A wrapping B wrapping C, B receives A's id, and C also receives A's id
                // because B's parentId is no longer empty.
                CreateExceptionMessagesList(exception.InnerException, source, (parentId == Guid.Empty ? guid : parentId));
            }
            else
            {
                exceptionMessage.HasInnerException = false;
            }

            // The add comes after the recursion, so for A wrapping B wrapping C the list order is
            // C, B, A.
            ExceptionMessages.Add(exceptionMessage);
        }
    }
}
