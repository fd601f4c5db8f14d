/*
 * Exception that can carry an InternalLogicCurrentProgram as ErrorContent besides the usual
 * message and inner exception. Only the single-argument program constructor sets ErrorContent, and
 * it leaves Message at the base default; every other constructor leaves ErrorContent null. The
 * serialization constructor restores only base Exception state, so handlers should check
 * ErrorContent for null before using it.
 */
using System;
using System.Runtime.Serialization;
using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Exceptions
{
    [Serializable]
    public class InternalLogicSequenceValidationException : Exception
    {
        public InternalLogicCurrentProgram ErrorContent { get; }
        
        public InternalLogicSequenceValidationException()
        {
        }

        public InternalLogicSequenceValidationException(InternalLogicCurrentProgram errorContent)
        {
            ErrorContent = errorContent;
        }
        
        public InternalLogicSequenceValidationException(string message) : base(message)
        {
        }

        public InternalLogicSequenceValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InternalLogicSequenceValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
