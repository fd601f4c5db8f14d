/*
 * Holds an HTTP response's success flag and status code.
 */
using System.Net;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest.HttpResult
{
    public class HttpResult
    {
        public bool Success { get; set; }
        public HttpStatusCode StatusCode { get; set; }
    }
}
