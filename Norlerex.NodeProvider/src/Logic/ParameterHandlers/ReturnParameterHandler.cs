/*
 * Unwraps a method's return type by one or two generic levels, stores the result as the model's
 * single output argument, and records a custom type in the shared set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper.Internal;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic.ParameterHandlers
{
    public class ReturnParameterHandler : IReturnParameterHandler
    {
        public void HandleFunctionReturnParameter(MethodInfo singleMethodInfo, Models.FunctionModel function,
            ISet<Type> allUsedTypes)
        {
            var returnParameter = singleMethodInfo.ReturnParameter;
            if (returnParameter == null) return;

            var parameterType = GetCorrectParameterTypeOfReturnValue(returnParameter.ParameterType);
            if (parameterType == null) return;

            UpdateAllUsedTypes(parameterType, allUsedTypes);

            // The argument is named after the method itself, taken from the return parameter's
            // Member.
            function.OutputArguments = new FunctionArgument[]
            {
                new(returnParameter.Member.Name, parameterType)
            };
        }

        public static Type GetCorrectParameterTypeOfReturnValue(Type parameterType)
        {
            // Non-generic return types pass through unchanged; for example, Foo stays Foo and void
            // stays System.Void.
            if (parameterType.GenericTypeArguments.Length == 0) return parameterType;
            var innerType = parameterType.GenericTypeArguments.FirstOrDefault();

            // Otherwise the first type argument is taken and, if it is itself a generic
            // enumerable, unwrapped once more: Task<List<Foo>> gives Foo, Task<Foo> gives Foo, and
            // Task<Wrapper<Foo>> stays Wrapper<Foo>.
            if (innerType is {GenericTypeArguments: var typeArgs} &&
                innerType.ImplementsGenericInterface(typeof(IEnumerable<>)) && typeArgs.Length != 0)
            {
                innerType = innerType.GenericTypeArguments[0];
            }

            return
                innerType;
        }

        private static void UpdateAllUsedTypes(Type parameterType, ISet<Type> allUsedTypes)
        {
            // For a generic type that is still left, such as Wrapper<Foo>, its first argument Foo
            // is recorded when it lies outside System; otherwise the type itself is recorded under
            // the same test.
            var firstTypeArgument = parameterType?.GenericTypeArguments.FirstOrDefault();
            if (firstTypeArgument != null && firstTypeArgument.Namespace != null &&
                !firstTypeArgument.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
            {
                allUsedTypes.Add(firstTypeArgument);
            }
            else if (parameterType != null && parameterType.Namespace != null &&
                     !parameterType.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
            {
                allUsedTypes.Add(parameterType);
            }
        }
    }
}
