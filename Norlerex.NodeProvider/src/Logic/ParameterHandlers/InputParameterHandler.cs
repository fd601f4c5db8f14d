/*
 * Copies each parameter of a method, in declared order, into the model's input argument array and
 * adds parameter types outside System namespaces to the shared used-type set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic.ParameterHandlers
{
    public class InputParameterHandler : IInputParameterHandler
    {
        public void HandleFunctionInputParameters(MethodBase singleMethodInfo, Models.FunctionModel operation, ISet<Type> allUsedTypes)
        {
            var parametersOfMethods = singleMethodInfo.GetParameters();

            // The array is always replaced, so a parameterless method gets an empty array rather
            // than null.
            operation.InputArguments = new FunctionArgument[parametersOfMethods.Length];

            for (var index = 0; index < parametersOfMethods.Length; index++)
            {
                var parameterInfo = parametersOfMethods[index];
                operation.InputArguments[index] = new FunctionArgument(parameterInfo.Name, parameterInfo.ParameterType);
                UpdateAllUsedTypes(parameterInfo.ParameterType, allUsedTypes);
            }
        }
        
        private static void UpdateAllUsedTypes(Type parameterType, ISet<Type> allUsedTypes)
        {
            // Only the outer type's namespace is checked, so a List<Foo> parameter records
            // nothing. Types with no namespace are skipped. The case-insensitive prefix test also
            // excludes a namespace such as "Systematic.Models".
            if (parameterType.Namespace != null && !parameterType.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
            {
                allUsedTypes.Add(parameterType);
            }
        }
    }
}
