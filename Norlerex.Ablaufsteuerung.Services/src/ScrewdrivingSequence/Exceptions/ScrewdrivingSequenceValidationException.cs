/*
 * Exception for sequence validation failures that can carry the faulty ScrewdrivingSequenceModel
 * in ErrorContent. Only the model constructor sets ErrorContent; the other constructors leave it
 * null.
 */
using System;
using System.Runtime.Serialization;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Exceptions
{
    [Serializable]
    public class ScrewdrivingSequenceValidationException : Exception
    {
        public ScrewdrivingSequenceModel ErrorContent { get; }

        public ScrewdrivingSequenceValidationException()
        {
        }

        /// <summary>
        /// No message is passed to the base, so Message is the default exception text and callers
        /// read the details from ErrorContent.
        /// </summary>
        public ScrewdrivingSequenceValidationException(ScrewdrivingSequenceModel errorContent)
        {
            ErrorContent = errorContent;
        }

        public ScrewdrivingSequenceValidationException(string message) : base(message)
        {
        }

        public ScrewdrivingSequenceValidationException(string message, Exception innerException) : base(message,
            innerException)
        {
        }

        protected ScrewdrivingSequenceValidationException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
