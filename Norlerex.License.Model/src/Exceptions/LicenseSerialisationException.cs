/*
 * Serializable exception for licence serialisation failures, offering the parameterless, message,
 * message-plus-inner and protected serialization constructors, all forwarding to the Exception
 * base.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    [Serializable]
    public class LicenseSerialisationException : Exception
    {
        public LicenseSerialisationException()
        {
        }

        public LicenseSerialisationException(string message) : base(message)
        {
        }

        public LicenseSerialisationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected LicenseSerialisationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
