/*
 * Reads an array dimension for a dynamic variable node from an attribute found by its type name
 * "ArrayDimensionsAttribute", not by its type, and reads the attribute's public Dimension property
 * by reflection. For a child node the attribute is taken from the parent's data-type property that
 * matches the node name; otherwise it is taken from the type itself.
 */
using System;
using System.Linq;
using System.Reflection;
using Norlerex.Domain.OpcUa.DynamicNodes;

namespace Norlerex.Domain.OpcUa.Infrastructure.CommonNodeFunctions
{
    public static class ArrayNodeCreation
    {
        private const string ArrayDimensionsAttributeString = "ArrayDimensionsAttribute";
        private const string DimensionPropertyName = "Dimension";
        private const string ArraySuffix = ".Array";
        
        public static int GetDimensionFromAttributeOrDefault(this Type typeToCreate, IDynamicVariableNode thisNode)
        {
            var attrInstance = GetServiceAttributeOrDefault(typeToCreate, thisNode);
            // Fallback dimension, returned when no matching attribute is found or the attribute
            // has no public Dimension property.
            var toReturn = 10;
            if (attrInstance == null)
                return toReturn;

            var prop = attrInstance.GetType().GetProperty(DimensionPropertyName, BindingFlags.Instance | BindingFlags.Public);

            if (prop != null)
                toReturn = (int) prop.GetValue(attrInstance);

            return toReturn;
        }

        private static object GetServiceAttributeOrDefault(Type typeToCreate, IDynamicVariableNode thisNode)
        {
            object attrInstance = null;
            
            if (thisNode.IsChild)
            {
                // Assumes the parent is an IDynamicVariableNode. The ".Array" suffix is stripped
                // to find the property, so a node named "Values.Array" matches the property
                // "Values".
                var prop = ((IDynamicVariableNode)thisNode.Parent).NodeDataType.GetProperties().FirstOrDefault(x => x.Name == thisNode.Name.Value.Replace(ArraySuffix, string.Empty));
                // If no property matches, prop is null, so attrInstance stays null and the caller
                // uses its default.
                attrInstance = prop?.GetCustomAttributes(true).FirstOrDefault(x => x.GetType().Name.Equals(ArrayDimensionsAttributeString, StringComparison.InvariantCultureIgnoreCase));
            }
            else 
                attrInstance = typeToCreate.GetCustomAttributes(true).FirstOrDefault(x => x.GetType().Name.Equals(ArrayDimensionsAttributeString, StringComparison.InvariantCultureIgnoreCase));

            return attrInstance;
        }
    }
}
