/*
 * Turns each public method of one service interface into a FunctionModel and files it under a Node
 * keyed by API path. A method's own ApiPath overrides the interface's. Methods with neither path,
 * or with no usable ApiMethod, are skipped. The parameter handlers fill in the model's arguments
 * and add custom types to the shared used-type set. The model then joins an existing node with the
 * same path (compared case-insensitively) or starts a new one. The node list and type set belong
 * to the caller and are changed in place across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Norlerex.NodeProvider.Infrastructure;
using Norlerex.NodeProvider.Logic.ParameterHandlers;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic
{
    public class FunctionHandler : IFunctionHandler
    {
        private readonly IReturnParameterHandler ReturnParameterHandler;
        private readonly IInputParameterHandler InputParameterHandler;

        public FunctionHandler(IReturnParameterHandler returnParameterHandler, IInputParameterHandler inputParameterHandler)
        {
            ReturnParameterHandler = returnParameterHandler;
            InputParameterHandler = inputParameterHandler;
        }

        /// <summary>
        /// Key is the interface scanned for methods and attributes; Value is the implementing class
        /// stored on each model.
        /// </summary>
        public void GetAllFunctionsFor(KeyValuePair<Type, Type> serviceTypesPair,
            IList<Node> nodeList, ISet<Type> allUsedTypes)
        {
            var interfaceType = serviceTypesPair.Key;
            var concreteType = serviceTypesPair.Value;
            // On an interface type, GetMethods returns only the methods that interface declares,
            // not those it inherits from other interfaces.
            var methods = interfaceType.GetMethods(BindingFlags.Public | BindingFlags.Instance);

            var interfaceApiPath = AttributeInfos.GetApiPath(interfaceType);

            foreach (var singleMethodInfo in methods)
            {
                var methodApiPath = AttributeInfos.GetApiPath(singleMethodInfo);

                if (string.IsNullOrEmpty(interfaceApiPath) && string.IsNullOrEmpty(methodApiPath)) continue;

                // Example: interface path "users" and method path "users/admin" give
                // "users/admin"; a method without its own path falls back to "users".
                var apiPath = string.IsNullOrEmpty(methodApiPath)
                    ? interfaceApiPath
                    : methodApiPath;

                var methodType = AttributeInfos.GetApiMethod(singleMethodInfo);

                if (methodType == FunctionType.Invalid) continue;

                Models.FunctionModel operation = new()
                {
                    FunctionInfo = singleMethodInfo,
                    MethodName = singleMethodInfo.Name,
                    InterfaceClassType = concreteType,
                    FunctionType = methodType
                };

                InputParameterHandler.HandleFunctionInputParameters(singleMethodInfo, operation, allUsedTypes);
                ReturnParameterHandler.HandleFunctionReturnParameter(singleMethodInfo, operation, allUsedTypes);

                // The lookup spans the whole list, so a path shared by several interfaces merges
                // their functions into the first node, which keeps the first interface type.
                if (TryUpdateExistingNodeForApiPath(apiPath, operation, nodeList)) continue;
                
                AddNewApiPathNode(apiPath, interfaceType, operation, nodeList);
            }
        }

        private static bool TryUpdateExistingNodeForApiPath(string apiPath, Models.FunctionModel operation, IEnumerable<Node> nodeList)
        {
            var existingNode = nodeList.FirstOrDefault(x =>
                x.ApiPath != null && x.ApiPath.Equals(apiPath, StringComparison.InvariantCultureIgnoreCase));

            if (existingNode == null) return false;

            existingNode.AllFunctions.Add(operation);
            return true;
        }

        private static void AddNewApiPathNode(string apiPath, Type serviceInterface, Models.FunctionModel operation, ICollection<Node> nodeList)
        {
            var node = new Node()
            {
                ApiPath = apiPath,
                ServiceInterfaceType = serviceInterface
            };
            node.AllFunctions.Add(operation);
            nodeList.Add(node);
        }
    }
}
