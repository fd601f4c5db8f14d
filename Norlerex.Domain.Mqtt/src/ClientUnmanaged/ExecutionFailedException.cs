/*
 * Exception type that carries nothing beyond a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Domain.Mqtt.ClientUnmanaged
{
    [Serializable]
    public class ExecutionFailedException : Exception
    {
        public ExecutionFailedException()
        {
        }

        public ExecutionFailedException(string message) : base(message)
        {
        }

        public ExecutionFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Required with [Serializable] so the exception can be rebuilt from serialized data.
        /// </summary>
        protected ExecutionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
