using System;
using System.Runtime.Serialization;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus
{
    /// <summary>
    /// An exception that is throw in the event that system cannot communicate 
    /// with the fieldbus module. 
    /// </summary>
    [Serializable]
    public class FieldbusModuleNotAvailableException : Exception
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="FieldbusModuleNotAvailableException"/> class.
        /// </summary>
        public FieldbusModuleNotAvailableException()
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="FieldbusModuleNotAvailableException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public FieldbusModuleNotAvailableException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="FieldbusModuleNotAvailableException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public FieldbusModuleNotAvailableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="FieldbusModuleNotAvailableException"/> class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FieldbusModuleNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
