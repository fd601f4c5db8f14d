/*
 * Contract for finding a loaded assembly by name, filtering its types, and exposing the nodes,
 * used types and interface map built from them.
 */
using System;
using System.Collections.Generic;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.NodeGenerator
{
    public interface INodeGenerator
    {
        HashSet<Type> AllUsedTypes { get; }
        List<Node> AllNodes { get; }
        IDictionary<Type, Type> AllInterfaceTypes { get; }

        void BuildNodesListFrom(string assemblyName, Func<Type, bool> filterFunction);
    }
}
