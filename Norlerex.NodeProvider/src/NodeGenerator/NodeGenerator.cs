/*
 * Finds an assembly already loaded in the current AppDomain and picks the types that match a
 * filter. Each is paired with the first type in the assembly that implements it, and every pair
 * goes to the function handler. AllNodes and AllUsedTypes persist between calls, so repeated
 * builds accumulate results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Norlerex.NodeProvider.Logic;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.NodeGenerator
{
    public class NodeGenerator : INodeGenerator
    {
        public HashSet<Type> AllUsedTypes { get; }
        public List<Node> AllNodes { get; private set; }
        public IDictionary<Type, Type> AllInterfaceTypes { get; } = new Dictionary<Type, Type>();

        private readonly IFunctionHandler FunctionHandler;

        public NodeGenerator(IFunctionHandler functionHandler)
        {
            FunctionHandler = functionHandler;
            AllUsedTypes = new HashSet<Type>();
            AllNodes = new List<Node>();
        }

        public void BuildNodesListFrom(string assemblyName, Func<Type, bool> filterFunction)
        {
            var assembly = LoadAssembly(assemblyName);

            // Only assemblies already loaded are searched and nothing is read from disk, so an
            // unloaded name ends here with FileLoadException.
            if (assembly == null) throw new FileLoadException(assemblyName + " is not Loaded!");
            var filteredServices = GetFilteredInterfaces(assembly, filterFunction);

            BuildNodesForAllInterfaceTypes(filteredServices);
        }

        private static Assembly LoadAssembly(string assemblyName)
        {
            // The name comparison is exact and case-sensitive; SingleOrDefault throws if two
            // loaded assemblies share the name.
            return AppDomain.CurrentDomain.GetAssemblies()
                .SingleOrDefault(asm => asm.GetName().Name == assemblyName);
        }

        private Dictionary<Type, Type> GetFilteredInterfaces(Assembly assembly, Func<Type, bool> filterFunction)
        {
            Dictionary<Type, Type> filteredInterfaceTypes = new();
            var allTypes = assembly.GetTypes();
            foreach (var interfaceType in allTypes.Where(filterFunction))
            {
                // Any type that lists the interface in GetInterfaces qualifies, including derived
                // interfaces and abstract classes; interfaces with no implementer are dropped.
                var concreteType = allTypes.FirstOrDefault(type => ImplementsInterface(interfaceType, type));
                if (concreteType != null)
                {
                    filteredInterfaceTypes.Add(interfaceType, concreteType);
                    // Adding a key that is already present, as when the same interface is found by
                    // a second build, throws ArgumentException.
                    AllInterfaceTypes.Add(interfaceType, concreteType);
                }
            }

            return filteredInterfaceTypes;
        }

        private void BuildNodesForAllInterfaceTypes(Dictionary<Type, Type> allInterfaces)
        {
            foreach (var serviceTypes in allInterfaces)
            {
                FunctionHandler.GetAllFunctionsFor(serviceTypes, AllNodes, AllUsedTypes);
            }

            // This replaces the list instance, so a reference obtained earlier through GetAllNodes
            // does not see the filtered list.
            AllNodes = AllNodes
                .Where(x => x.ApiPath != null)
                .ToList();
        }

        private static bool ImplementsInterface(Type interfaceType, Type typeToCheck)
        {
            return typeToCheck
                .GetInterfaces()
                .Any(type => type == interfaceType);
        }
    }
}
