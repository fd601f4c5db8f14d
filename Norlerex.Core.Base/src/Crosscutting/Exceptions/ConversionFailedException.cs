/*
 * Exception for a value that could not be converted. It offers the standard constructors for a
 * message, an inner cause and serialization, so it can be thrown and caught like any other
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Core.Base.Crosscutting.Exceptions
{
    [Serializable()]
    public class ConversionFailedException : Exception
    {
        public ConversionFailedException() { }

        public ConversionFailedException(string message) : base(message) { }

        public ConversionFailedException(string message, System.Exception innerException)
            : base(message, innerException) { }

        protected ConversionFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
