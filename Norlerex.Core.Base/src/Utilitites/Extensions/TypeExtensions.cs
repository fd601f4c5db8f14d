/*
 * Reflection helpers that tell whether a type can be instantiated directly or counts as a simple
 * scalar, and that read a named property from an object or an ExpandoObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsConcreteType(this Type type) => !type.IsAbstract && !type.IsInterface;

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; recursively, so int? counts as simple just like int. DateTime,
        /// Guid and any other struct that is neither primitive nor an enum is not simple.
        /// </summary>
        public static bool IsSimple(this Type type)
        {
            var typeInfo = type.GetTypeInfo();
            if (typeInfo.IsGenericType && typeInfo.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // nullable type, check if the nested type is simple.
                return typeInfo.GetGenericArguments()[0].IsSimple();
            }
            return typeInfo.IsPrimitive
                  || typeInfo.IsEnum
                  || type == typeof(string)
                  || type == typeof(decimal);
        }

        /// <summary>
        /// Returns true whenever a public property with that name exists, even if its value is
        /// null. An ExpandoObject is read as its dictionary of members, and false means the name is
        /// absent.
        /// </summary>
        public static bool TryGetPropertyValue(this Type type, object obj, string name, out object value)
        {
            value = null;

            if (type == typeof(System.Dynamic.ExpandoObject))
            {
                return ((IDictionary<string, object>)obj).TryGetValue(name, out value);
            }

            var property = type.GetProperty(name);
            if (property != null)
            {
                value = type.GetProperty(name).GetValue(obj, BindingFlags.Default, null, null, CultureInfo.CurrentUICulture);
                return true;
            }

            return false;
        }
    }
}
