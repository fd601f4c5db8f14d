/*
 * Node-building helpers that take the node manager explicitly. Two build nodes under a folder from
 * a function pair using a service provider; one returns a folder for an API path under a parent.
 */
using System;
using Norlerex.Domain.OpcUa.Models;
using Norlerex.Domain.OpcUa.NodeManager;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public interface INodeCreationHelper
    {
        void CreateMethodOrVariableNode(IOpcNodeManager nodeManager, IServiceProvider serviceProvider, INodeFunctionPair functionPair, IOpcNode folderNode);
        OpcFolderNode GetOrCreateOpcFolderNode(IOpcNodeManager nodeManager, IOpcNode parentNode, string apiPathFolder);
        void CreateWebsocketVariableNode(IOpcNodeManager nodeManager, IServiceProvider serviceProvider, INodeFunctionPair functionPair, IOpcNode folderNode);
    }
}
