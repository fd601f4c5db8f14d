/*
 * Exception type that adds no data of its own, only the four usual constructors passed to
 * Exception. The protected SerializationInfo constructor, together with [Serializable], lets
 * runtime serialization rebuild the base exception state.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Exceptions
{
    [Serializable]
    public class InternalLogicSequenceNumberExceededException : Exception
    {
        public InternalLogicSequenceNumberExceededException()
        {
        }

        public InternalLogicSequenceNumberExceededException(string message) : base(message)
        {
        }

        public InternalLogicSequenceNumberExceededException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InternalLogicSequenceNumberExceededException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
