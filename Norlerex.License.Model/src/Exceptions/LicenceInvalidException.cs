/*
 * Serializable exception for an unusable licence key; the V1 algorithm throws it when a key is
 * empty or its payload chain cannot be read. All constructors forward unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    [Serializable]
    public class LicenceInvalidException : Exception
    {
        public LicenceInvalidException()
        {
        }

        public LicenceInvalidException(string message) : base(message)
        {
        }

        public LicenceInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected LicenceInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
