/*
 * Flattens an exception and its chain of inner exceptions into a list of ExceptionMessage objects,
 * one per exception, each with its own id. Every inner exception carries the outermost exception's
 * id as ParentId. The list lives in the instance, so each call adds to what earlier calls
 * produced.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using System;
using System.Collections.Generic;


namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog
{
    public class RuntimeExceptionHandling
    {
        /// <summary>
        /// Converts an error message into multiple messages 
        /// with linked relationships for noting child exceptions
        /// </summary>
        private readonly List<ExceptionMessage> ExceptionMessages;

        public RuntimeExceptionHandling()
        {
            ExceptionMessages = new List<ExceptionMessage>();
        }

        public List<ExceptionMessage> GetRuntimeExceptionMessages(Exception exception, string source)
        {
            CreateExceptionMessagesList(exception,source);
            // Returns the shared list itself rather than a copy.
            return ExceptionMessages;
        }

        /// <summary>
        /// Recurses before adding, so the list comes out innermost first. Example: A wraps B, which
        /// wraps C. A gets id a and an empty parent. The call for B passes a. The call for C also
        /// passes a, because B's parentId is not empty. The result is C, B, A, with ParentId a, a
        /// and empty.
        /// </summary>
        private void CreateExceptionMessagesList(Exception exception,string source, Guid parentId = new Guid())
        {
            var exceptionMessage = new ExceptionMessage();
            var exceptionId = Guid.NewGuid();
            exceptionMessage.ExceptionId = exceptionId;       
            exceptionMessage.Date = DateTime.Now;
            exceptionMessage.Classification = ExceptionClassification.Runtime;
            // The full type name becomes the title, for example
            // "System.InvalidOperationException".
            exceptionMessage.Title = exception.GetType().ToString();
            exceptionMessage.Message = exception.Message;          
            exceptionMessage.StackTrace = exception.StackTrace;
            exceptionMessage.Source = source;
            exceptionMessage.ParentId = parentId;

            if (exception.InnerException != null)
            {
                exceptionMessage.HasInnerException = true;
                // Only the outermost exception has an empty parentId, so it alone starts the chain
                // with its own id, and deeper levels pass that id down unchanged.
                CreateExceptionMessagesList(exception.InnerException,source, parentId == Guid.Empty ? exceptionId : parentId);
            }
            else
            {
                exceptionMessage.HasInnerException = false;
            }
            ExceptionMessages.Add(exceptionMessage);
        }

    }
}
