using System.Net;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

/// <summary>
/// Enthält die Informationen über das Ergebnis eines REST API Aufrufs.
/// </summary>
public sealed class ApiResult<TSuccess, TFailure>
{
    private TSuccess _SuccessContent;

    /// <summary>
    /// Use these factories: Succeeded is only set here and decides whether SuccessContent can be
    /// read.
    /// </summary>
    public static ApiResult<TSuccess, TFailure> Failure(HttpStatusCode statusCode, TFailure failureContent)
    {
        return new ApiResult<TSuccess, TFailure>
        {
            FailureContent = failureContent,
            StatusCode = statusCode,
            Succeeded = false
        };
    }

    public static ApiResult<TSuccess, TFailure> Success(HttpStatusCode statusCode, TSuccess successContent)
    {
        return new ApiResult<TSuccess, TFailure>
        {
            SuccessContent = successContent,
            StatusCode = statusCode,
            Succeeded = true
        };
    }

    /// <summary>
    /// Zeigt an, ob der API Aufruf fehlerfrei war.
    /// </summary>
    public bool Succeeded
    {
        get;
        private set;
    }

    /// <summary>
    /// Enthält den Statuscode.
    /// </summary>
    public HttpStatusCode StatusCode
    {
        get;
        private set;
    }

    /// <summary>
    /// Enthält die Erfolgsdaten der Abfrage.
    /// </summary>
    public TSuccess SuccessContent
    {
        get
        {
            // Reading success data from a failed result throws with status OK and no error
            // description, so check Succeeded first.
            if (Succeeded == false)
                throw new GatewayFailedException();

            return _SuccessContent;
        }
        set => _SuccessContent = value;
    }

    /// <summary>
    /// Enthält die Fehlerdaten der Abfrage.
    /// </summary>
    public TFailure FailureContent
    {
        get;
        private set;
    }
}
