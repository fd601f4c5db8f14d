/*
 * Reflection helpers for dictionaries. ToDictionary copies an object's public properties into a
 * string-keyed map, and RenameKey moves a value to a new key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Norlerex.Ast.Communication.Infrastructure.Extensions
{
    public static class DictionaryExtensions
    {
        public static IDictionary<string, object> ToDictionary(this object source)
        {
            return ToDictionary<object>(source);
        }

        public static IDictionary<string, T> ToDictionary<T>(this object source)
        {
            // A null source throws NullReferenceException through the helper below.
            if (source == null)
            {
                ThrowExceptionWhenSourceArgumentIsNull();
            }

            var dictionary = new Dictionary<string, T>();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
            {
                object value = property.GetValue(source);
                // Null values and values not assignable to T are skipped, since "is" is false for
                // them. For new { Name = "x", Count = 3 } with T = string, the result is { "name":
                // "x" }.
                if (IsOfType<T>(value))
                {
                    // Keys are lower-cased invariantly, so properties differing only in case, like
                    // Id and ID, collide and Add throws ArgumentException.
                    dictionary.Add(property.Name.ToLowerInvariant(), (T)value);
                }
            }

            return dictionary;
        }

        public static void RenameKey<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey fromKey, TKey toKey)
        {
            // A missing fromKey throws before anything is removed (KeyNotFoundException for a
            // Dictionary); an existing toKey is overwritten.
            TValue value = dic[fromKey];
            dic.Remove(fromKey);
            dic[toKey] = value;
        }

        private static bool IsOfType<T>(object value)
        {
            return value is T;
        }

        private static void ThrowExceptionWhenSourceArgumentIsNull()
        {
            throw new NullReferenceException("Unable to convert anonymous object to a dictionary. The source anonymous object is null.");
        }
    }
}
