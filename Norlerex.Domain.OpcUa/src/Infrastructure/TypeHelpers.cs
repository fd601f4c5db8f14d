/*
 * Reduces a CLR type, such as a method's return type, to the data type a node should carry.
 * Collections become arrays and single values are unwrapped from their generic wrapper.
 */
using System;
using System.Linq;
using AutoMapper.Internal;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class TypeHelpers
    {
        public static Type GetCorrectType(this Type type)
        {
            Type toReturn;
            // The array path is taken when the type is itself an array, or when its first generic
            // argument is an array or implements IEnumerable<>. The non-generic Task is excluded.
            if (type != typeof(System.Threading.Tasks.Task) && (type.GenericTypeArguments.Length != 0 && ((type.GenericTypeArguments[0].IsArray || type.GenericTypeArguments[0].ImplementsGenericInterface(typeof(System.Collections.Generic.IEnumerable<>)))) || type.IsArray)) 
                toReturn = GetCorrectTypeWithArrayInformation(type);
            else 
                toReturn = GetCorrectTypeWithoutArrayInformation(type);

            return toReturn;
        }

        public static Type GetCorrectTypeWithoutArrayInformation(this Type childType)
        {
            var toReturn = childType;

            if (!childType.GenericTypeArguments.Any())
            {
                // If there are no generic arguments, one array level is stripped, so int[] gives
                // int. A List<int> reaches the lines below and also gives int.
                return toReturn.IsArray ? toReturn.GetElementType() : toReturn;
            }

            toReturn = childType.GenericTypeArguments.FirstOrDefault();

            // A wrapped enumerable is unwrapped a second level, so Task<List<int>> gives int.
            if (toReturn?.ImplementsGenericInterface(typeof(System.Collections.Generic.IEnumerable<>)) == true && toReturn.GenericTypeArguments.Length != 0)
                toReturn = toReturn.GenericTypeArguments[0];

            return toReturn;
        }

        private static Type GetCorrectTypeWithArrayInformation(Type childType)
        {
            var toReturn = childType;

            if (childType.GenericTypeArguments.Length == 0)
                return toReturn;

            toReturn = childType.GenericTypeArguments.FirstOrDefault();

            // Task<List<int>> gives int[], and Task<Dictionary<string,int>> gives string[].
            // Task<string> and Task<int[]> stay string and int[], because those argument types
            // have no generic arguments.
            if (toReturn?.ImplementsGenericInterface(typeof(System.Collections.Generic.IEnumerable<>)) == true && toReturn.GenericTypeArguments.Length != 0)
                toReturn = toReturn.GenericTypeArguments[0].MakeArrayType();

            return toReturn;
        }
    }
}
