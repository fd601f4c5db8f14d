/*
 * Response side of the wrapper: the body as a string plus the HTTP status code.
 */
using System;
using System.Net;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public interface IHttpWebResponseWrapper
    {
        String GetContent();            
        HttpStatusCode StatusCode { get; }
      
    }
}
