/*
 * Turns provider models into OPC UA nodes. It registers data type nodes for a set of CLR types,
 * and it builds each device's variable and method nodes from a node's API functions.
 * CreateInstanceNodesFor pairs the functions, then handles leftover read, write and websocket
 * functions one at a time. Every group goes through CreateNodesFromFunctionPairs, which picks a
 * folder from the API path and hands off to a helper callback. NodeManager must be set before
 * instance nodes are created, because every folder lookup and node creation receives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.Models;
using Norlerex.Domain.OpcUa.NodeCreator.Utensils;
using Norlerex.Domain.OpcUa.NodeManager;
using Norlerex.NodeProvider.Models;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator
{
    public sealed class OpcNodeCreator : IOpcNodeCreator
    {
        private readonly IDataTypeNodeCreator DataTypeNodeCreator;
        private readonly INodeCreationHelper NodeCreationHelper;

        public OpcNodeCreator(IDataTypeNodeCreator dataTypeNodeCreator, INodeCreationHelper nodeCreationHelper)
        {
            DataTypeNodeCreator = dataTypeNodeCreator;
            NodeCreationHelper = nodeCreationHelper;
        }
        /// <summary>
        /// Assigned by the node manager in its CreateNodes; it stays null until then.
        /// </summary>
        public IOpcNodeManager NodeManager { get; set; }
        public IEnumerable<IOpcNode> CreateDataTypeNodes(OpcNamespace nameSpace, IEnumerable<Type> types)
        {
            return CreateDataTypeNodes(nameSpace, types, new List<Type>());
        }
        public IEnumerable<IOpcNode> CreateDataTypeNodes(OpcNamespace nameSpace, IEnumerable<Type> types, IEnumerable<Type> typesToExclude)
        {
            var nodes = new List<IOpcNode>();
            // Inside this namespace Uri resolves to the local subclass with a parameterless
            // constructor, not System.Uri.
            var type = typeof(Uri);
            // Ids come from the full type name and from the short name plus ".Binary", e.g.
            // "Norlerex.Domain.OpcUa.NodeCreator.Uri" and "Uri.Binary" in the given namespace.
            var uriDataNodeId = nameSpace.GetId(type.FullName);
            var binaryNodeId = nameSpace.GetId(type.Name + ".Binary");
            // Use custom OpcDataType which is serializable
            OpcData.RegisterType(type, uriDataNodeId, OpcEncoding.Binary(binaryNodeId));
            var dataTypeNode = OpcDataTypeNode.Create(type, uriDataNodeId, type.Name);
            nodes.Add(dataTypeNode);

            foreach (var singleType in types)
            {
                // Each root type contributes the nodes returned for it and its child types, with
                // typesToExclude passed through.
                var result = DataTypeNodeCreator.RegisterAllChildTypes(nameSpace, singleType, typesToExclude);
                nodes.AddRange(result);
            }

            // Nodes reported by several types collapse into one according to OpcNodeComparer, and
            // the result is a lazy sequence over the built list.
            return nodes.Distinct(new OpcNodeComparer());
        }

        public void CreateInstanceNodesFor(OpcFolderNode parentNode, Node node, IServiceProvider serviceProvider)
        {
            var copyNode = node.Clone();
            // Leading slashes are dropped so the first path segment becomes the top folder name,
            // e.g. "/motor/speed" gives "motor/speed".
            var apiPath = copyNode.ApiPath.TrimStart('/');
            var pairBuilder = new NodeFunctionPairBuilder(copyNode.AllFunctions, serviceProvider);
            // Materialized once, because the same list is passed to each of the unhandled-function
            // queries below.
            var nodeFunctionPairs = pairBuilder.BuildFunctionPairs().ToList();
            CreateNodesFromFunctionPairs(parentNode, serviceProvider, nodeFunctionPairs, apiPath,
                NodeCreationHelper.CreateMethodOrVariableNode);

            var remainingFunctions = pairBuilder.BuildUnhandledReadFunctionsList(nodeFunctionPairs);
            foreach (var singleFunctionModel in remainingFunctions)
            {
                // A leftover read function fills the first slot of a pair and leaves the second
                // slot empty.
                CreateNodesFromFunctionPairs(parentNode, serviceProvider,
                    new[] { new NodeFunctionPair(new NodeFunction(singleFunctionModel, serviceProvider), null) }, apiPath,
                    NodeCreationHelper.CreateMethodOrVariableNode);
            }

            var writtenFunctions = pairBuilder.BuildUnhandledWriteFunctionsList(nodeFunctionPairs);
            foreach (var singleFunctionModel in writtenFunctions)
            {
                // A leftover write function fills the second slot and leaves the first empty.
                CreateNodesFromFunctionPairs(parentNode, serviceProvider,
                    new[] { new NodeFunctionPair(null, new NodeFunction(singleFunctionModel, serviceProvider)) }, apiPath,
                    NodeCreationHelper.CreateMethodOrVariableNode);
            }

            var websocketFunctions = pairBuilder.BuildUnhandledWebsocketFunctionsList(nodeFunctionPairs);
            foreach (var singleFunctionModel in websocketFunctions)
            {
                // Websocket functions also use the first slot, but they are built by the websocket
                // variable node callback instead.
                CreateNodesFromFunctionPairs(parentNode, serviceProvider,
                    new[] { new NodeFunctionPair(new NodeFunction(singleFunctionModel, serviceProvider), null) }, apiPath,
                    NodeCreationHelper.CreateWebsocketVariableNode);
            }
        }

        private void CreateNodesFromFunctionPairs(IOpcNode parentNode, IServiceProvider serviceProvider, IEnumerable<INodeFunctionPair> functionPairsList, string apiPath, Action<IOpcNodeManager, IServiceProvider, INodeFunctionPair, IOpcNode> nodeCreationAction)
        {
            // Only the first two segments are used. "motor/speed/x" puts nodes in motor/speed, and
            // "devices/{id}/state" puts them straight in devices because a braced segment is a
            // placeholder. A single segment like "state" becomes one folder under the parent.
            var urlParts = apiPath.Split('/');
            foreach (var functionPair in functionPairsList)
            {
                if (urlParts.Length > 1)
                {
                    var folderNode = NodeCreationHelper.GetOrCreateOpcFolderNode(NodeManager, parentNode, urlParts[0]);

                    IOpcNode parent;
                    if (urlParts[1].StartsWith("{", StringComparison.InvariantCultureIgnoreCase) &&
                        urlParts[1].EndsWith("}", StringComparison.InvariantCultureIgnoreCase))
                    {
                        parent = folderNode;
                    }
                    else
                    {
                        parent = NodeCreationHelper.GetOrCreateOpcFolderNode(NodeManager, folderNode, urlParts[1]);
                    }

                    // A null callback makes the pair a no-op.
                    nodeCreationAction?.Invoke(NodeManager, serviceProvider, functionPair, parent);
                }
                else
                {
                    var folderNode = NodeCreationHelper.GetOrCreateOpcFolderNode(NodeManager, parentNode, apiPath);
                    nodeCreationAction?.Invoke(NodeManager, serviceProvider, functionPair, folderNode);
                }
            }
        }
    }
}
