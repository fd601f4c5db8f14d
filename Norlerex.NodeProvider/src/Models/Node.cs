/*
 * Groups every function served under one API path, together with the interface that first
 * introduced that path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.NodeProvider.Models
{
    public sealed class Node
    {
        public Node()
        {
            AllFunctions = new List<FunctionModel>();
        }

        public string ApiPath { get; set; }
        public Type ServiceInterfaceType { get; set; }

        public List<FunctionModel> AllFunctions { get; private set; }

        /// <summary>
        /// The copy's function list and argument arrays can be edited on their own, while the Type
        /// and MethodInfo references are shared.
        /// </summary>
        public Node Clone()
        {
            return new Node()
            {
                AllFunctions = AllFunctions.Select(x => new FunctionModel(x)).ToList(),
                ApiPath = ApiPath,
                ServiceInterfaceType = ServiceInterfaceType
            };
        }
    }
}
