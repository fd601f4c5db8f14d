/*
 * Contract for scanning an assembly's service interfaces with Parse, after which the getters
 * return the collected nodes, used types and interface-to-implementation map.
 */
using System;
using System.Collections.Generic;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider
{
    public interface INodeProvider
    {
        void Parse(string assemblyName, string targetNameSpace, Func<Type, bool> filterFunction = null);
        ISet<Type> GetAllUsedTypes();
        IList<Node> GetAllNodes();
        IDictionary<Type, Type> AllInterfaceTypes { get; }
    }
}
