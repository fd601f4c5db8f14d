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
            var parameterObject = singleMethodInfo.ReturnParameter;
            // The void case still passes this check, because ReturnParameter exists for void
            // methods.
            if (parameterObject == null) return;

            var parameterType = GetCorrectParameterTypeOfReturnValue(parameterObject.ParameterType);
            if (parameterType == null) return;

            UpdateAllUsedTypes(parameterType, allUsedTypes);

            function.OutputArguments = new FunctionArgument[]
            {
                new(parameterObject.Member.Name, parameterType)
            };
        }

        /// <summary>
        /// Unwraps one generic level and then a collection level. For example,
        /// Task&lt;List&lt;Foo&gt;&gt; gives List&lt;Foo&gt;, which gives Foo, and Task&lt;Foo&gt;
        /// gives Foo. Only the first type argument is kept.
        /// </summary>
        public static Type GetCorrectParameterTypeOfReturnValue(Type parameterType)
        {
            if (parameterType.GenericTypeArguments.Length == 0) return parameterType;
            var param = parameterType.GenericTypeArguments.FirstOrDefault();

            if (param is {GenericTypeArguments: var typeArgs} &&
                param.ImplementsGenericInterface(typeof(IEnumerable<>)) && typeArgs.Length != 0)
            {
                param = param.GenericTypeArguments[0];
            }

            return
                param;
        }

        /// <summary>
        /// Records the first generic argument if it is custom. Otherwise the type itself is
        /// recorded, unless its namespace starts with "System".
        /// </summary>
        private static void UpdateAllUsedTypes(Type parameterType, ISet<Type> allUsedTypes)
        {
            var param = parameterType?.GenericTypeArguments.FirstOrDefault();
            if (param != null && param.Namespace != null &&
                !param.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
            {
                allUsedTypes.Add(param);
            }
            else if (parameterType != null && parameterType.Namespace != null &&
                     !parameterType.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
            {
                allUsedTypes.Add(parameterType);
            }
        }
    }
}
