using System.Runtime.Serialization;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot;

/// <summary>
/// Exception thrown if the hardware is not supported!
/// </summary>
[Serializable]
public class HardwareNotSupportedException : Exception
{
    /// <summary>
    /// Exception thrown if the hardware is not supported!
    /// </summary>
    public HardwareNotSupportedException()
    {
    }

    /// <summary>
    /// Constructor by serialisation data!
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    protected HardwareNotSupportedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Basic constructor with inner exception
    /// </summary>
    /// <param name="message">the message of the exception</param>
    /// <param name="innerException">the inner exception of the application</param> 
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1806:Das Ergebnis der Methode nicht zuweisen", Justification = "Report Applicaion Exception, no exception")]
    public HardwareNotSupportedException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Basic constructor
    /// </summary>
    /// <param name="message">the message of the exception</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1806:Das Ergebnis der Methode nicht zuweisen", Justification = "Report Applicaion Exception, no exception")]
    public HardwareNotSupportedException(string message)
        : base(message)
    {
    }
}
