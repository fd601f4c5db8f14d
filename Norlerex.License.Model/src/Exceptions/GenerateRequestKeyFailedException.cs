/*
 * Serializable exception for a failed request-key generation, with the usual parameterless,
 * message, message-plus-inner and protected serialization constructors, each passing straight to
 * the Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    [Serializable]
    public class GenerateRequestKeyFailedException : Exception
    {
        public GenerateRequestKeyFailedException()
        {
        }

        public GenerateRequestKeyFailedException(string message)
            : base(message)
        {
        }

        public GenerateRequestKeyFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected GenerateRequestKeyFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
