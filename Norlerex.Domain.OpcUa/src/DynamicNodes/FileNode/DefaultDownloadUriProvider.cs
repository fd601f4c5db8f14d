/*
 * Reads the property named by propertyName from an invoke result through reflection and casts its
 * value to a Uri.
 */
using System;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public class DefaultDownloadUriProvider : IDownloadUriProvider
    {
        public Uri GetUriFromInvokeResult(dynamic result, string propertyName)
        {
            return (Uri)result.GetType().GetProperty(propertyName).GetValue(result);
        }
    }
}
