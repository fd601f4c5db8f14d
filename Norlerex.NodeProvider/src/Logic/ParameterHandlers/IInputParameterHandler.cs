/*
 * Contract for filling a function model's input arguments from a method's parameters and recording
 * their non-System types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic.ParameterHandlers
{
    public interface IInputParameterHandler
    {
        void HandleFunctionInputParameters(MethodBase singleMethodInfo, Models.FunctionModel operation, ISet<Type> allUsedTypes);
    }
}
