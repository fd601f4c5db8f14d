/*
 * Sorts function models by FunctionType into gets, posts (including websocket posts) and websocket
 * gets; other types are dropped. BuildFunctionPairs pairs each parameterless get with the first
 * post that takes one parameter of the same resolved type. Each pair holds newly built
 * NodeFunction wrappers. The Unhandled methods then report the functions those pairs did not
 * cover, so a caller builds the pairs first and passes them in.
 */
using Norlerex.Domain.OpcUa.Models;
using Norlerex.NodeProvider.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.Infrastructure;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public sealed class NodeFunctionPairBuilder
    {
        private readonly IList<FunctionModel> AllGetFunctionsList;
        private readonly IList<FunctionModel> AllPostFunctionsList;

        private readonly IList<FunctionModel> AllGetWebsocketsFunctionsList;

        private readonly IServiceProvider ServiceProvider;

        public NodeFunctionPairBuilder(IList<FunctionModel> allFunctionsList, IServiceProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;
            this.AllGetFunctionsList = allFunctionsList.Where(x => x.FunctionType == FunctionType.Get).ToList();
            this.AllPostFunctionsList = allFunctionsList.Where(x => x.FunctionType == FunctionType.Post || x.FunctionType == FunctionType.WebsocketPost).ToList();
            this.AllGetWebsocketsFunctionsList = allFunctionsList.Where(x => x.FunctionType == FunctionType.WebsocketGet).ToList();
        }

        public IEnumerable<INodeFunctionPair> BuildFunctionPairs()
        {
            var result = new List<INodeFunctionPair>();
            // Only gets without input arguments can become read halves of a pair; a get with no
            // matching post is left out.
            var allGetFunctionsWithoutInputParams = this.AllGetFunctionsList.Where(x => x.InputArguments.Length == 0);

            foreach (var functionModel in allGetFunctionsWithoutInputParams)
            {
                var returnType = TypeHelpers.GetCorrectType(functionModel.FunctionInfo.ReturnType);

                var writeFunction = this.GetCorrespondingWriteFunction(returnType);

                if (writeFunction != null)
                {
                    // The same post may become the write half of several pairs if several gets
                    // share its type.
                    var newPair = new NodeFunctionPair(new NodeFunction(functionModel, this.ServiceProvider), new NodeFunction(writeFunction, this.ServiceProvider));
                    result.Add(newPair);
                }
            }

            return result;
        }


        /// <summary>
        /// A get counts as handled when any paired read has the same raw ReturnType, so a get with
        /// inputs and the same return type as a paired get is excluded too.
        /// </summary>
        public IEnumerable<FunctionModel> BuildUnhandledReadFunctionsList(IEnumerable<INodeFunctionPair> alreadyHandledFunctionPairsList)
        {
            return this.AllGetFunctionsList.Where(singleFunction =>
                alreadyHandledFunctionPairsList.Select(x => x.ReadFunction.FunctionModel.FunctionInfo).All(x => x.ReturnType != singleFunction.FunctionInfo.ReturnType));
        }

        /// <summary>
        /// The argument is ignored; every websocket get is returned.
        /// </summary>
        public IEnumerable<FunctionModel> BuildUnhandledWebsocketFunctionsList(IEnumerable<INodeFunctionPair> alreadyHandledFunctionPairsList)
        {
            return this.AllGetWebsocketsFunctionsList;
        }

        public IEnumerable<FunctionModel> BuildUnhandledWriteFunctionsList(IEnumerable<INodeFunctionPair> alreadyHandledFunctionPairsList)
        {
            // Pairs whose write half or its model is null contribute nothing here.
            var allAlreadyHandledWriteFunctions = alreadyHandledFunctionPairsList.Where(x => x.WriteFunction?.FunctionModel != null)
                .Select(x => x.WriteFunction.FunctionModel.FunctionInfo)
                .ToArray();

            foreach (var singleFunction in this.AllPostFunctionsList)
            {
                // A write function counts as handled when it is itself the write of an existing
                // pair.
                if (!allAlreadyHandledWriteFunctions.Contains(singleFunction.FunctionInfo))
                {
                    yield return singleFunction;
                }
            }
        }

        /// <summary>
        /// The post's single parameter type and the read's return type are both passed through
        /// GetCorrectType before comparison. When no post matches, null is returned.
        /// </summary>
        private FunctionModel GetCorrespondingWriteFunction(Type readFunctionReturnType)
        {
            return this.AllPostFunctionsList

                // All functions with a single parameter (the input)
                .Where(x => x.InputArguments.Length == 1).FirstOrDefault(x =>
                {
                    var parameterType = x.FunctionInfo.GetParameters().FirstOrDefault()?.ParameterType;

                    if (parameterType == null)
                    {
                        return false;
                    }

                    var correctType = TypeHelpers.GetCorrectType(parameterType);

                    return correctType == readFunctionReturnType;
                });
        }
    }
}
