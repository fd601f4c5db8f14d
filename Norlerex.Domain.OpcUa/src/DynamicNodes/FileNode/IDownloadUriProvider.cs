/*
 * Contract for pulling a Uri out of an invoke result by property name.
 */
using System;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public interface IDownloadUriProvider
    {
        Uri GetUriFromInvokeResult(object result, string propertyName);
    }
}
