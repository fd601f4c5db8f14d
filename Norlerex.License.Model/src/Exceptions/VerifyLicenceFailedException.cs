using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    /// <summary>
    /// Thrown when a request key cannot be turned into a release key.
    /// </summary>
    [Serializable]
    public class VerifyLicenceFailedException : Exception
    {
        public VerifyLicenceFailedException()
        {
        }

        public VerifyLicenceFailedException(string message) : base(message)
        {
        }

        public VerifyLicenceFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected VerifyLicenceFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
