/*
 * Declares an exception type with no members of its own. Each constructor forwards its arguments
 * to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    [Serializable]
    public class InvalidReadSizeException : Exception
    {
        public InvalidReadSizeException()
        {
        }

        public InvalidReadSizeException(string message) : base(message)
        {
        }

        public InvalidReadSizeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Together with [Serializable], lets the exception be rebuilt from serialized data.
        /// </summary>
        protected InvalidReadSizeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
