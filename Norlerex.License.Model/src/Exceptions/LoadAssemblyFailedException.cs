/*
 * Serializable exception for a failed assembly load, with parameterless, message,
 * message-plus-inner and protected serialization constructors that forward unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Model.Exceptions
{
    [Serializable]
    public class LoadAssemblyFailedException : Exception
    {
        public LoadAssemblyFailedException()
        {
        }

        public LoadAssemblyFailedException(string message) : base(message)
        {
        }

        public LoadAssemblyFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected LoadAssemblyFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
