/*
 * Holds the outcome of one gateway call: a status code plus either success content or failure
 * content. Which one depends on the static factory that built it. Success sets Succeeded to true,
 * while Failure leaves the success content at its default.
 */
using System.Net;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
	public sealed class ApiResult<TSuccess, TFailure>
	{
		public bool Succeeded { get; private set; }

		public HttpStatusCode StatusCode { get; private set; }

		private TSuccess _SuccessContent;
		/// <summary>
		/// Reading this from a failed result throws GatewayFailedException instead of returning a
		/// default, so callers check Succeeded first. The setter does no such check, which lets the
		/// Success initializer assign content before Succeeded.
		/// </summary>
		public TSuccess SuccessContent
		{
			get
			{
				if (!this.Succeeded)
				{
					throw new GatewayFailedException();
				}
				else
				{
					return _SuccessContent;
				}
			}
			set
			{
				this._SuccessContent = value;
			}
		}

		public TFailure FailureContent { get; private set; }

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
	}
}
