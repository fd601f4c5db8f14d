/*
 * Facade that runs the node generator with the caller's filter or a default one. It then exposes
 * the generator's live collections directly, not copies.
 */
using System;
using System.Collections.Generic;
using Norlerex.NodeProvider.Models;
using Norlerex.NodeProvider.NodeGenerator;

namespace Norlerex.NodeProvider
{
    public class NodeProvider : INodeProvider
    {
        private readonly INodeGenerator NodeGenerator;
        public NodeProvider(INodeGenerator nodeGenerator)
        {
            NodeGenerator = nodeGenerator;
        }

        public void Parse(string assemblyName, string targetNameSpace, Func<Type, bool> filterFunction = null)
        {
            if (filterFunction == null)
            {
                filterFunction = BuildDefaultFunctionFilter(targetNameSpace);
            }

            NodeGenerator.BuildNodesListFrom(assemblyName, filterFunction);
        }

        private static Func<Type, bool> BuildDefaultFunctionFilter(string targetNameSpace)
        {
            return x => x.Namespace != null &&
                        x.Namespace.StartsWith(targetNameSpace, StringComparison.InvariantCultureIgnoreCase) &&
                        x.Name.StartsWith("I", StringComparison.InvariantCulture) &&
                        x.Name.EndsWith("Service", StringComparison.InvariantCultureIgnoreCase);
        }

        public ISet<Type> GetAllUsedTypes()
        {
            return NodeGenerator.AllUsedTypes;
        }

        public IList<Node> GetAllNodes()
        {
            return NodeGenerator.AllNodes;
        }

        public IDictionary<Type, Type> AllInterfaceTypes => NodeGenerator.AllInterfaceTypes;
    }
}
