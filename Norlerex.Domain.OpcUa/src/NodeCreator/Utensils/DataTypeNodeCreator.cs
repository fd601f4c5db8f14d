/*
 * Registers OPC UA data type nodes for a type and for every custom type reachable through its
 * public instance properties. Standard and excluded property types are skipped. Interface-typed
 * properties expand to the implementing types in the interface's assembly. Types with properties
 * recurse, and other types are registered directly. Each class type gets an OpcData registration
 * with a binary encoding, if none exists yet, plus a data type node. Results are merged into sets
 * that use OpcNodeComparer, so nodes met through several paths appear once.
 */
using Norlerex.Domain.OpcUa.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Opc.UaFx;
using Extensions = Norlerex.Domain.OpcUa.Infrastructure.Extensions;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public sealed class DataTypeNodeCreator : IDataTypeNodeCreator
    {
        /// <summary>
        /// Deduplicates nodes by Id and Name across the recursive merges.
        /// </summary>
        private readonly OpcNodeComparer OpcNodeComparer = new OpcNodeComparer();

        public IEnumerable<IOpcNode> RegisterAllChildTypes(OpcNamespace opcNamespace, Type type)
        {
            return RegisterAllChildTypes(opcNamespace, type, new List<Type>());
        }

        /// <summary>
        /// typesToExclude is only passed down the recursion, never extended. The children are
        /// gathered first, and the node for type itself is added last.
        /// </summary>
        public IEnumerable<IOpcNode> RegisterAllChildTypes(OpcNamespace opcNamespace, Type type, IEnumerable<Type> typesToExclude)
        {
            var result = new HashSet<IOpcNode>(OpcNodeComparer);
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var propertyInfo in properties)
            {
                var parameterType = TypeHelpers.GetCorrectTypeWithoutArrayInformation(propertyInfo.PropertyType);

                // A null parameterType is skipped by the check below rather than tested here.
                var isStandardType = parameterType != null && parameterType.IsStandardType();

                var hasToBeIgnored = typesToExclude.Any(x => x == parameterType);

                if (parameterType == null || isStandardType || hasToBeIgnored)
                {
                    continue;
                }

                // Interfaces are expanded to their implementing types, property-bearing types
                // recurse, and any other type is registered as a single node.
                if (parameterType.IsInterface)
                {
                    var interfaceTypesResult = RegisterAllTypesOfInterfaceClassType(opcNamespace, parameterType, typesToExclude);
                    result.AddRange(interfaceTypesResult);
                }
                else if (parameterType.GetProperties().Length > 0)
                {
                    var childTypes = RegisterAllChildTypes(opcNamespace, parameterType, typesToExclude);
                    result.AddRange(childTypes);
                }
                else
                {
                    var returnElement = RegisterThisType(opcNamespace, parameterType, typesToExclude);
                    result.AddRange(returnElement);
                }
            }

            var selfNode = RegisterThisType(opcNamespace, type, typesToExclude);

            result.AddRange(selfNode);

            return result;
        }

        private IEnumerable<IOpcNode> RegisterThisType(OpcNamespace opcNamespace, Type type, IEnumerable<Type> typesToExclude)
        {
            var result = new HashSet<IOpcNode>(OpcNodeComparer);
            // The data type id is built from the full name, but the binary encoding id from the
            // short name, e.g. "Pump" gives "Pump.Binary".
            var nodeIdOfDataType = opcNamespace.GetId(type.FullName);
            var nodeIdOfBinaryEncoding = opcNamespace.GetId(type.Name + ".Binary");

            if (!type.IsInterface)
            {
                var typeInfo = OpcData.GetTypeInfo(type);
                // Registration with OpcData happens only once per type; later calls still create a
                // data type node that uses the same id.
                if (typeInfo == null)
                {
                    OpcData.RegisterType(type, nodeIdOfDataType, OpcEncoding.Binary(nodeIdOfBinaryEncoding));
                }

                result.Add(OpcDataTypeNode.Create(type, nodeIdOfDataType, type.Name));
            }

            if (type.IsInterface)
            {
                var interfaceTypesResult = RegisterAllTypesOfInterfaceClassType(opcNamespace, type, typesToExclude);
                result.AddRange(interfaceTypesResult);
            }

            return result;
        }

        private IEnumerable<IOpcNode> RegisterAllTypesOfInterfaceClassType(OpcNamespace opcNamespace, Type type, IEnumerable<Type> typesToExclude)
        {
            // Only the interface's own assembly is searched. GetInterfaces also returns inherited
            // interfaces, so indirect implementers are included.
            var allTypesOfInterface = type.Assembly.GetTypes().Where(x => x.GetInterfaces().Any(z => z == type));

            var result = new HashSet<IOpcNode>(OpcNodeComparer);

            foreach (var interfaceType in allTypesOfInterface)
            {
                var allChildTypes = RegisterAllChildTypes(opcNamespace, interfaceType, typesToExclude);
                result.AddRange(allChildTypes);
            }

            return result;
        }
    }
}
