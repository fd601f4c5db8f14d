/*
 * Adds null-or-empty checks for plain and generic sequences, a HashSet builder, and a lookup of a
 * custom attribute on an enum member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Common
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty(this IEnumerable lst)
        {
            if (lst == null)
                return true;

            // Only the first element is requested, so a lazy or long sequence is never walked in
            // full.
            return !lst.GetEnumerator().MoveNext();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> lst)
        {
            if (lst == null)
                return true;

            return !lst.Any();
        }

        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> enumerable)
        {
            HashSet<T> hashSet = new HashSet<T>();
            // Duplicates are dropped by the set's default comparer, and a null enumerable throws
            // in the foreach.
            foreach (T item in enumerable)
            {
                hashSet.Add(item);
            }
            return hashSet;
        }

        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            // For a value that matches no named member, such as a combined flags value, GetName
            // returns null and GetField then throws.
            IEnumerable<TAttribute> attributes = type.GetField(name).GetCustomAttributes(false).OfType<TAttribute>();
            if (attributes != null && attributes.Count() > 0)
            {
                return attributes.First();
            }
            // With no matching attribute the result is null.
            return default(TAttribute);
        }
    }
}
