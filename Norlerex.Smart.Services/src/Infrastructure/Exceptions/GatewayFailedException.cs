/*
 * Exception for a failed gateway call that carries an HTTP status code and an
 * ErrorFailedDescription. Constructors without a status code use OK. Constructors with a message
 * wrap it in a one-entry description, while the parameterless one leaves Error null.
 * ApiResult.SuccessContent throws the parameterless form when it is read on a failed result. For
 * runtime serialization, GetObjectData writes the description and the status, and the
 * serialization constructor reads back only the status and starts with an empty description.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.Serialization;

namespace Norlerex.Smart.Services.Infrastructure.Exceptions;

[Serializable]
public class GatewayFailedException : Exception
{
    private readonly HttpStatusCode StatusCodeInternal;
    private readonly ErrorFailedDescription ErrorInternal;

    public ErrorFailedDescription Error =>  ErrorInternal;

    public HttpStatusCode StatusCode => StatusCodeInternal;

    public GatewayFailedException()
    {
        ErrorInternal = null;
        StatusCodeInternal = HttpStatusCode.OK;
    }
    
    public GatewayFailedException(HttpStatusCode statusCode, ErrorFailedDescription error)
    {
        StatusCodeInternal = statusCode;
        this.ErrorInternal = error;
    }

    protected GatewayFailedException(SerializationInfo info, StreamingContext context) 
        : base (info, context)
    {
        ErrorInternal = new ErrorFailedDescription();
        // This reads the key that GetObjectData writes; if the key is absent, GetValue throws
        // SerializationException.
        StatusCodeInternal = (HttpStatusCode)info.GetValue("StatusCode", typeof(HttpStatusCode));
    }

    public GatewayFailedException(HttpStatusCode statusCode, string message, Exception innerException) 
        : base(message, innerException)
    {
        this.StatusCodeInternal = statusCode;
        // The message becomes the description's single entry, so Error.Description equals the
        // message.
        ErrorInternal = new ErrorFailedDescription(message);
    }

    public GatewayFailedException(string message, Exception innerException)
        : base(message, innerException)
    {
        StatusCodeInternal = HttpStatusCode.OK;
        ErrorInternal = new ErrorFailedDescription(message);
    }

    public GatewayFailedException(string message) 
        : base(message)
    {
        StatusCodeInternal = HttpStatusCode.OK;
        ErrorInternal = new ErrorFailedDescription(message);
    }
    
    public GatewayFailedException(HttpStatusCode statusCode, string message) 
        : base(message)
    {
        StatusCodeInternal = statusCode;
        ErrorInternal = new ErrorFailedDescription(message);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("ErrorDescription", Error);
        info.AddValue("StatusCode", StatusCode); 
    }
}    
