/*
 * Turns function pairs into nodes under a folder. A read function with inputs, or a pair with no
 * read function, becomes a method node; the read function is used when it has inputs, otherwise
 * the write function. Any other pair becomes a DynamicVariableNode, and websocket reads become a
 * WebsocketVariableNode. Variable nodes are named after the return type, with arrays named
 * "<element>.Array". Nothing is created when the resolved type has no namespace or is Task.
 * GetOrCreateOpcFolderNode reuses a child folder with the same name rather than adding a
 * duplicate.
 */
using Norlerex.Domain.OpcUa.DynamicNodes;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Models;
using Norlerex.Domain.OpcUa.NodeManager;
using Norlerex.Domain.OpcUa.RealTimeNodes;
using System;
using System.Linq;
using System.Threading.Tasks;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public sealed class NodeCreationHelper : INodeCreationHelper
    {
        public void CreateMethodOrVariableNode(IOpcNodeManager nodeManager, IServiceProvider serviceProvider, INodeFunctionPair functionPair, IOpcNode folderNode)
        {
            var hasInputParameter = ReadHasInputParameters(functionPair);
            // The read function goes to the variable path only when it exists and takes no inputs.
            if (functionPair.ReadFunction == null || hasInputParameter)
            {
                var method = hasInputParameter
                    ? functionPair.ReadFunction
                    : functionPair.WriteFunction;

                // When there is no read function and no write function, nothing is added.
                if (method != null)
                {
                    var methodNode = new OpcMethodNode(folderNode, method.MethodName, method, method.InputsArguments, method.OutputArguments);
                    nodeManager.AddOpcNode(methodNode);
                }
            }
            else
            {
                CreateVariableNodeFor(nodeManager, serviceProvider, functionPair, folderNode);
            }
        }

        public void CreateWebsocketVariableNode(IOpcNodeManager nodeManager, IServiceProvider serviceProvider, INodeFunctionPair functionPair, IOpcNode folderNode)
        {
            // Requires a non-null ReadFunction and FunctionModel.
            var parameterInfo = functionPair.ReadFunction.FunctionModel.FunctionInfo.ReturnParameter;

            // Nested in this type, there may be child nodes of arrays or other custom types
            var type = TypeHelpers.GetCorrectType(parameterInfo.ParameterType);

            if (type.Namespace == null || type == typeof(Task))
            {
                return;
            }

            var nameToLookFor = type.Name;

            if (type.IsArray)
            {
                // For an int array the lookup name is "Int32.Array".
                nameToLookFor = type.GetElementType()?.Name + ".Array";
            }

            var name = nodeManager.DefaultNamespace.GetName(nameToLookFor);

            var websocketVariableNode = new WebsocketVariableNode(folderNode, name, type, functionPair.ReadFunction.FunctionModel, serviceProvider, nodeManager);

            nodeManager.AddOpcNode(websocketVariableNode);
        }

        public void CreateVariableNodeFor(IOpcNodeManager nodeManager, IServiceProvider serviceProvider, INodeFunctionPair functionPair, IOpcNode parentNode)
        {
            // Requires a non-null ReadFunction; the write function of the pair is handed on to the
            // variable node.
            var parameterInfo = functionPair.ReadFunction.FunctionModel.FunctionInfo.ReturnParameter;

            // Nested in this type, there may be child nodes of arrays or other custom types
            var type = TypeHelpers.GetCorrectType(parameterInfo.ParameterType);

            if (type.Namespace == null || type == typeof(Task))
            {
                return;
            }

            var nameToLookFor = type.Name;

            if (type.IsArray)
            {
                nameToLookFor = type.GetElementType()?.Name + ".Array";
            }

            var name = nodeManager.DefaultNamespace.GetName(nameToLookFor);

            var variableNode = new DynamicVariableNode(parentNode, name, type, functionPair, serviceProvider, nodeManager.SystemContext);

            nodeManager.AddOpcNode(variableNode);
        }

        /// <summary>
        /// Looks for an existing child by name before creating one, so repeated API path segments
        /// share one folder. A matching child is cast to OpcFolderNode, so it must be a folder.
        /// </summary>
        public OpcFolderNode GetOrCreateOpcFolderNode(IOpcNodeManager nodeManager, IOpcNode parentNode, string apiPathFolder)
        {
            var hasAlreadyFolderNode = parentNode.Children(nodeManager.SystemContext).Any(x => x.Name == apiPathFolder);

            if (hasAlreadyFolderNode)
            {
                return (OpcFolderNode)parentNode.Children(nodeManager.SystemContext).FirstOrDefault(x => x.Name == apiPathFolder);
            }

            var folderNode = new OpcFolderNode(parentNode, apiPathFolder);

            nodeManager.AddOpcNode(folderNode);

            return folderNode;
        }

        private static bool ReadHasInputParameters(INodeFunctionPair functionPair)
        {
            if (functionPair.ReadFunction != null && functionPair.ReadFunction.InputsArguments.Length > 0)
            {
                return true;
            }

            return false;
        }
    }
}
