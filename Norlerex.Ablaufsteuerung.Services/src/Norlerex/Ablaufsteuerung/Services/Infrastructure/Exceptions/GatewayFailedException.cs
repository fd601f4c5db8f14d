/*
 * Exception for failed gateway calls that carries an HTTP status code and an
 * ErrorFailedDescription. Constructors without a status code default it to OK, and those taking a
 * message also wrap it in a single-entry description. GetObjectData writes both values. The
 * deserializing constructor reads back only the status code and starts with an empty description.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions
{
	[System.Serializable]
	public class GatewayFailedException : Exception
	{
		private readonly HttpStatusCode StatusCodeInternal;
		private readonly ErrorFailedDescription ErrorInternal;

		public ErrorFailedDescription Error => ErrorInternal;
		public HttpStatusCode StatusCode => StatusCodeInternal;

		/// <summary>
		/// This parameterless form is thrown by ApiResult when success content is read from a
		/// failure, and it leaves Error null.
		/// </summary>
		public GatewayFailedException() { this.ErrorInternal = null; this.StatusCodeInternal = HttpStatusCode.OK; }
		public GatewayFailedException(HttpStatusCode statusCode, ErrorFailedDescription error)
		{
			this.StatusCodeInternal = statusCode;
			this.ErrorInternal = error;
		}
		protected GatewayFailedException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			this.ErrorInternal = new ErrorFailedDescription();
			// Reads back the value that GetObjectData stored under the StatusCode name.
			this.StatusCodeInternal = (HttpStatusCode)info.GetValue("StatusCode", typeof(HttpStatusCode));
		}
		public GatewayFailedException(HttpStatusCode statusCode, string message, Exception innerException)
			: base(message, innerException) 
		{

			this.StatusCodeInternal = statusCode;
			this.ErrorInternal = new ErrorFailedDescription(message);

		}
		public GatewayFailedException(string message, Exception innerException) : base(message, innerException)
		{
			this.StatusCodeInternal = HttpStatusCode.OK;
			this.ErrorInternal = new ErrorFailedDescription(message);
		}
		public GatewayFailedException(string message) : base(message)
		{
			this.StatusCodeInternal = HttpStatusCode.OK;
			this.ErrorInternal = new ErrorFailedDescription(message);
		}
		public GatewayFailedException(HttpStatusCode statusCode, string message)
			: base(message) 
		{
			this.StatusCodeInternal = statusCode;
			this.ErrorInternal = new ErrorFailedDescription(message);
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ErrorDescription", this.Error);
			info.AddValue("StatusCode", this.StatusCode);
		}
	}
}
