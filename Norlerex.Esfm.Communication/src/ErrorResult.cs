using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication;

/// <summary>
/// Contains data that is transmitted by the event handler if the event is triggered with an error.
/// </summary>
public class ErrorResult
{
    /// <summary>
    /// Gets the message of the error.
    /// </summary>
    public string Message { get; }
    /// <summary>
    /// Gets the error code.
    /// </summary>
    public ErrorCode ErrorCode { get; }
    /// <summary>
    /// Gets a Exception that occurred in combination with the error.
    /// </summary>
    public Exception Exception { get; }
        
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorResult"/> class.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="errorCode"></param>
    public ErrorResult(string message, ErrorCode errorCode)
    {
        // The two-argument constructor never sets Exception, so it stays null; handlers must check
        // for null before using it.
        Message = message;
        ErrorCode = errorCode;
    }
        
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorResult"/> class.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="errorCode"></param>
    /// <param name="exception"></param>
    public ErrorResult(string message, ErrorCode errorCode, Exception exception)
        :this(message, errorCode)
    {
        // The message and code are set by the chained constructor first; only the exception is
        // added here.
        Exception = exception;
    }
}
