/*
 * Exposes the public methods of a node's backing object as OPC UA method nodes. A non-null object
 * that is neither a standard type nor an array qualifies. Its public instance methods declared on
 * its own runtime type are collected, skipping special-name members, HandleEvent and Dispose. Each
 * method is described as a FunctionModel with inputs from its parameters and one output from its
 * return parameter. It is wrapped in a NodeFunctionSmart that shares the return-value detection
 * and logger, and an OpcMethodNode is created under the parent.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.NodeProvider.Models;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;
using Opc.UaFx;
using System.Reflection;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method
{
    public class SmartNodeMethodHandler : ISmartNodeMethodHandler
    {
        private readonly OpcMethodReturnValueDetection ReturnValueDetection;
        private readonly NodeFunctionLogger Logger;

        public SmartNodeMethodHandler(OpcMethodReturnValueDetection returnValueDetection, NodeFunctionLogger logger)
        {
            Logger = logger;
            ReturnValueDetection = returnValueDetection;
        }

        public IEnumerable<OpcMethodNode> HandleMethods(IOpcNode parentNodeForMethod, object instance)
        {
            if (!(instance != null && !instance.GetType().IsStandardType()) || instance.GetType().IsArray)
                return new List<OpcMethodNode>();

            return GenerateMethodNodes(parentNodeForMethod, instance);
        }

        private List<OpcMethodNode> GenerateMethodNodes(IOpcNode parentNodeForMethod, object instance)
        {
            var result = new List<OpcMethodNode>();
            // DeclaredOnly leaves out inherited methods. IsSpecialName drops property accessors
            // and event add/remove methods.
            var methodInfos = instance.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(m => !m.IsSpecialName && m.Name != "HandleEvent" && m.Name != "Dispose");
            foreach (var method in methodInfos)
            {
                FunctionModel function = SetFunctionModel(method);
                NodeFunctionSmart methodCommand = new(function, instance, ReturnValueDetection, Logger);
                // Argument lists come from the NodeFunctionSmart, which also serves as the
                // method's callback.
                result.Add(new OpcMethodNode(parentNodeForMethod, method.Name, methodCommand, methodCommand.InputsArguments, methodCommand.OutputArguments));
            }

            return result;
        }

        private static FunctionModel SetFunctionModel(MethodInfo methodInfo)
        {
            FunctionModel function = new() { FunctionInfo = methodInfo };
            SetInputArguments(methodInfo, function);
            SetOutputArguments(methodInfo, function);

            return function;
        }

        private static void SetInputArguments(MethodInfo methodInfo, FunctionModel function)
        {
            var parameters = methodInfo.GetParameters();
            function.InputArguments = new FunctionArgument[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo param = parameters[i];
                // The first letter of each parameter name is uppercased, so "fileName" becomes
                // "FileName".
                function.InputArguments[i] = new FunctionArgument(param.Name.ToUpperFirstChar(), param.ParameterType);
            }
        }

        private static void SetOutputArguments(MethodInfo singleMethodInfo, FunctionModel function)
        {
            var parameterInfo = singleMethodInfo.ReturnParameter;
            if (parameterInfo is null) return;
            // The return parameter's Member is the method itself, so the single output is named
            // after the method: "ReadFile" gives an output "ReadFile". Void methods still get one
            // output, typed void.
            function.OutputArguments = new[] { new FunctionArgument(parameterInfo.Member.Name.ToUpperFirstChar(), parameterInfo.ParameterType) };
        }
    }
}
