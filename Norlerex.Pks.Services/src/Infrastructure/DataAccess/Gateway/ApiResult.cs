using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Net;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    /// <summary>
    /// Holds exactly one of the success content or the failure content, chosen by Succeeded.
    /// </summary>
    public sealed class ApiResult<TSuccess, TFailure>
    {
        private TSuccess _SuccessContent;

        public static ApiResult<TSuccess, TFailure> Failure(
            HttpStatusCode statusCode,
            TFailure failureContent)
        {
            return new ApiResult<TSuccess, TFailure>
            {
                FailureContent = failureContent,
                StatusCode = statusCode,
                Succeeded = false
            };
        }

        public static ApiResult<TSuccess, TFailure> Success(
            HttpStatusCode statusCode,
            TSuccess successContent
            )
        {
            return new ApiResult<TSuccess, TFailure>
            {
                SuccessContent = successContent,
                StatusCode = statusCode,
                Succeeded = true
            };
        }

        /// <returns>True, wenn der Request erfolgreich durchlief.</returns>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// Hier wird der Status als String respresentatiert, in etwa "Ok", "BadReqeust", "Unauthorized" ,...
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <returns>Das ResultObjekt von der API wenn IsSuccessfull = true wenn nicht null </returns>
        /// <exception>Wenn nicht erfolgreich</exception>
        public TSuccess SuccessContent
        {
            get
            {
                // Reading the success content of a failed result throws, so callers must check
                // Succeeded first.
                if (!Succeeded)
                    throw new GatewayFailedException();
                
                return _SuccessContent;
            }
            set
            {
                _SuccessContent = value;
            }
        }

        /// <returns>Ein Errorobjekt von der API, wenn IsSuccessfull Fehlschlägt wenn nicht erfolgreich.</returns>
        public TFailure FailureContent { get; private set; }
    }
}
