/*
 * Holds an HTTP result whose response body was read as text.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest.HttpResult
{
    public class HttpResultWithStringContent : HttpResult
    {
        public string Content { get; set; }
    }
}
