/*
 * Wraps a WebResponse to expose its HTTP status code and its body as text. StatusCode casts the
 * response to HttpWebResponse, so it needs a response of that type.
 */
using System.Net;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public class HttpWebResponseWrapper : IHttpWebResponseWrapper
    {
        private readonly WebResponse WebResponse;

        public HttpWebResponseWrapper(WebResponse webResponse)
        {
            this.WebResponse = webResponse;
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                return ((HttpWebResponse)WebResponse).StatusCode;
            }
        }

        public string GetContent()
        {
            // A null stream yields an empty string. Otherwise, disposing the reader also closes
            // the response stream it wraps.
            var responseStream = WebResponse.GetResponseStream();
            if (responseStream == null)
            {
                return string.Empty;
            }

            using (var streamReader = new System.IO.StreamReader(responseStream))
            {
                return streamReader.ReadToEnd();
            }
        }
    }
}
