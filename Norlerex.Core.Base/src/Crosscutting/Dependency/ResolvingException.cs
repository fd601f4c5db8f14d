/*
 * Thrown when a dependency cannot be resolved; ServiceProviderResolver throws it when creating an
 * instance yields null. It offers the standard message, inner-cause and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Core.Base.Crosscutting.Dependency
{
    [Serializable()]
    public class ResolvingException : Exception
    {
        public ResolvingException() { }

        public ResolvingException(string message) : base(message) { }

        public ResolvingException(string message, Exception innerException)
            : base(message, innerException) { }

        protected ResolvingException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
