using System;

namespace Norlerex.Core.Base.Crosscutting.Exceptions
{
    /// <summary>
    /// A file could not be read into the expected objects.
    /// </summary>
    [Serializable()]
    public class ReadException : Exception
    {
        public ReadException(string message) : base(message) { }

        public ReadException(string message, Exception innerException) : base(message, innerException) { }
    }
}
