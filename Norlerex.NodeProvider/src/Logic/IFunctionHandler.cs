/*
 * Contract for adding one interface/implementation pair's attributed methods to a shared node list
 * and used-type set.
 */
using System;
using System.Collections.Generic;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Logic
{
    public interface IFunctionHandler
    {
        void GetAllFunctionsFor(KeyValuePair<Type, Type> serviceTypesPair,
            IList<Node> nodeList, ISet<Type> allUsedTypes);
    }
}
