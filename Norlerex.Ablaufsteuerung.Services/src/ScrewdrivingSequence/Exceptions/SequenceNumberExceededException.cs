/*
 * Exception for an exceeded sequence number, with only the standard constructors: none, message,
 * message with inner exception, and the protected serialization one. It carries no extra data.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Exceptions
{
    [Serializable]
    public class SequenceNumberExceededException : Exception
    {
        public SequenceNumberExceededException()
        {
        }

        public SequenceNumberExceededException(string message) : base(message)
        {
        }

        public SequenceNumberExceededException(string message, Exception innerException) : base(message,
            innerException)
        {
        }

        protected SequenceNumberExceededException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
