/*
 * Node manager contract: a system context, a default namespace, single-node registration, and
 * custom method node generation with or without a parent.
 */
using System.Collections.Generic;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeManager
{
    public interface IOpcNodeManager
    {
        OpcContext SystemContext { get; }
        OpcNamespace DefaultNamespace { get; }
        void AddOpcNode(IOpcNode node);
        void GenerateCustomMethodNodes(IOpcNode parentNode, List<CustomMethod> methods);
        void GenerateCustomMethodNodes(List<CustomMethod> methods);

    }
}
