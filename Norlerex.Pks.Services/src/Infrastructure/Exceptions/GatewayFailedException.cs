using System;
using System.Net;
using System.Runtime.Serialization;

namespace Norlerex.Pks.Services.Infrastructure.Exceptions
{
    [Serializable]
    public class GatewayFailedException : Exception
    {
        private readonly HttpStatusCode StatusCodeInternal;
        private readonly ErrorFailedDescription ErrorInternal;

        /// <returns>Liefert das Fehlerobjekt von der API.</returns>
        public ErrorFailedDescription Error => ErrorInternal;

        /// <returns>Liefert den Statuscode der API.</returns>
        public HttpStatusCode StatusCode => StatusCodeInternal;

        /// <summary>
        /// Default-Konstruktor, der von verschiedenen Serializern verwendet wird.
        /// </summary>
        public GatewayFailedException()
        {
            // StatusCode OK here means no HTTP status is known, not that the call succeeded.
            ErrorInternal = null;
            StatusCodeInternal = HttpStatusCode.OK;
        }

        public GatewayFailedException(HttpStatusCode statusCode, ErrorFailedDescription error)
        {
            StatusCodeInternal = statusCode;
            ErrorInternal = error;
        }

        /// <summary>
        /// Der Konstruktor wird vom JsonSerializer benötigt um das SerializationInfo ist von JsonSerializer 
        /// bereits befüllt.
        /// </summary>
        /// <param name="info">SerializationInfo beinhaltet die Information um das Objekt wieder zu erstellen</param>
        /// <param name="context">StreamingContext ist die Information wo das Ziel des Streams ist (File, Database, ...)</param>
        protected GatewayFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the status code is restored; the stored error description is not read back, so
            // an empty description takes its place.
            ErrorInternal = new ErrorFailedDescription();
            StatusCodeInternal = (HttpStatusCode)info.GetValue("StatusCode", typeof(HttpStatusCode));
        }

        public GatewayFailedException(HttpStatusCode statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCodeInternal = statusCode;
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
            // The base data has to be written first, along with the values the deserialising
            // constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue("ErrorDescription", Error);
            info.AddValue("StatusCode", StatusCode);
        }
    }
}
