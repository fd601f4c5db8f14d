/*
 * Puts HTTP requests behind an interface: content type and method, the request stream, a wrapped
 * response, and a factory returning WebRequest.
 */
using System;
using System.IO;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public interface IHttpWebRequestWrapper
    {
        String ContentType { get; set; }
        Stream GetRequestStream();
        IHttpWebResponseWrapper GetResponse();
        String Method { get; set; }
        System.Net.WebRequest Create(Uri url, String method);
    }
}
