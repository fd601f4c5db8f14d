/*
 * Serializable exception that MarshalHelper raises when unmanaged allocation or copying fails; its
 * constructors forward unchanged to the Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    [Serializable]
    public class MarshalHelperException : Exception
    {
        public MarshalHelperException()
        {
        }

        public MarshalHelperException(string message) : base(message)
        {
        }

        public MarshalHelperException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MarshalHelperException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
