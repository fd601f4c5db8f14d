/*
 * Copies a dictionary's keys or its values into new lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class DictonaryExtensions
{
    /// <summary>
    /// Both methods follow the dictionary's enumeration order and return fresh lists, so later
    /// changes to the dictionary do not reach them.
    /// </summary>
    public static IList<TKey> KeysToList<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.Select(c => c.Key).ToList();
    }

    public static IList<TValue> ValuesToList<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.Select(c => c.Value).ToList();
    }
}
