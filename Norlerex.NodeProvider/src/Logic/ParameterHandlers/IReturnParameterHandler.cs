/*
 * Contract for setting a function model's output argument from a method's return type and
 * recording that type when it is custom.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic.ParameterHandlers
{
    public interface IReturnParameterHandler
    {
        void HandleFunctionReturnParameter(MethodInfo singleMethodInfo, Models.FunctionModel function, ISet<Type> allUsedTypes);
    }
}
