/*
 * Gives concurrent dictionaries an unconditional set of a key to a value.
 */
using System.Collections.Concurrent;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class ConcurrentDictionaryExtensions
{
    /// <summary>
    /// The update delegate ignores the old value, so the given value is stored whether or not the
    /// key already existed.
    /// </summary>
    public static void AddOrUpdate<K, V>(this ConcurrentDictionary<K, V> dictionary, K key, V value)
    {
        dictionary.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
    }
}
