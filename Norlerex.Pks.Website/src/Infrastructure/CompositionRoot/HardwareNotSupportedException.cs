/*
 * Defines an exception type that can carry a message and an inner exception, and that can be
 * rebuilt from serialization data through its protected constructor.
 */
using System;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot
{
    [Serializable]
    public class HardwareNotSupportedException : Exception
    {
        public HardwareNotSupportedException()
        {
        }

        /// <summary>
        /// Rebuilds the exception during deserialization by handing the stored serialization data
        /// to the base Exception constructor.
        /// </summary>
        protected HardwareNotSupportedException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }


        public HardwareNotSupportedException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        public HardwareNotSupportedException(string message)
       : base(message)
        {

        }
    }
}
