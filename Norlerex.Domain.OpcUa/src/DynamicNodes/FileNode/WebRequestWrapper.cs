/*
 * Builds a WebRequest and keeps it as the current request, so Method, ContentType,
 * GetRequestStream and GetResponse act on the request from the latest Create call and need Create
 * to run first. Create returns the raw WebRequest, while GetResponse wraps its response in
 * HttpWebResponseWrapper.
 */
using System;
using System.IO;
using System.Net;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public class WebRequestWrapper : IHttpWebRequestWrapper
    {
        /// <summary>
        /// Null until Create runs, and replaced by each later Create call.
        /// </summary>
        private WebRequest WebRequest;

        public string Method
        {
            get => WebRequest.Method;
            set => WebRequest.Method = value;
        }

        public string ContentType
        {
            get => WebRequest.ContentType;
            set => WebRequest.ContentType = value;
        }

        public WebRequest Create(Uri url, string method)
        {
            WebRequest = System.Net.WebRequest.Create(url);
            WebRequest.Method = method;

            return WebRequest;
        }

        public Stream GetRequestStream()
        {
            return WebRequest.GetRequestStream();
        }

        public IHttpWebResponseWrapper GetResponse()
        {
            var webResponse = WebRequest.GetResponse();

            return new HttpWebResponseWrapper(webResponse);
        }
    }
}
