/*
 * Builds OPC method nodes under a parent node for the given instance.
 */
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method;

public interface ISmartNodeMethodHandler
{
    IEnumerable<OpcMethodNode> HandleMethods(IOpcNode parentNodeForMethod, object instance);
}
