/*
 * Sets up event handling for a node under the given parent OPC node.
 */
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Event;

public interface ISmartEventHandler
{
    void HandleEvents(IOpcNode parent, SmartNodeInfo nodeInfo);
}
