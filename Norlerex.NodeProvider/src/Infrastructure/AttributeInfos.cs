/*
 * Reads two custom attributes by the attribute class's short name rather than by type, so any
 * class named ApiPathAttribute or ApiMethodAttribute matches, and pulls its Path or Method
 * property value through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using Norlerex.NodeProvider.Models;

namespace Norlerex.NodeProvider.Infrastructure
{
    public static class AttributeInfos
    {
        public static string GetApiPath(MemberInfo interfaceType)
        {
            // Names are compared ignoring case, and when several attributes match only the first
            // one is used.
            var attribute = interfaceType.GetCustomAttributes()
                .FirstOrDefault(x => x.GetType().Name.Equals("ApiPathAttribute", StringComparison.InvariantCultureIgnoreCase));

            if (attribute == null) return null;

            var pathProperty = attribute.GetType().GetProperty("Path", BindingFlags.Public | BindingFlags.Instance);

            if (pathProperty == null) return null;

            return (string) pathProperty.GetValue(attribute);
        }

        public static FunctionType GetApiMethod(MemberInfo methodType)
        {
            var attribute = methodType.GetCustomAttributes()
                .FirstOrDefault(x => x.GetType().Name.Equals("ApiMethodAttribute", StringComparison.InvariantCultureIgnoreCase));

            // Methods without the attribute get Invalid, which FunctionHandler treats as "skip
            // this method".
            if (attribute == null) return FunctionType.Invalid;

            var methodProperty = attribute.GetType().GetProperty("Method");

            if (methodProperty == null) return FunctionType.Invalid;

            // Unboxing succeeds when Method holds this enum or its underlying int; a value of any
            // other type throws InvalidCastException.
            return (FunctionType) methodProperty.GetValue(attribute);
        }
    }
}
