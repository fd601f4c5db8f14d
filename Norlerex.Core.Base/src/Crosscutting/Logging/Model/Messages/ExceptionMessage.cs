using System;

namespace Norlerex.Core.Base.Crosscutting.Logging.Model.Messages
{
    /// <summary>
    /// One logged exception; ParentId links an inner exception to the one that holds it.
    /// </summary>
    public class ExceptionMessage
    {
        public Guid ExceptionId { get; set; }
        public Guid ParentId { get; set; }
        public DateTime Date { get; set; }
        public ExceptionClassification Classification { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Source { get; set; }
        public string StackTrace { get; set; }
        public bool HasInnerException { get; set; }
    }
}
