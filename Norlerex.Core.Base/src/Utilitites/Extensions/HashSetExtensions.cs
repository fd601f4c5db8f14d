/*
 * Builds a hash set of keys projected from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class HashSetExtensions
{
    /// <summary>
    /// Duplicate keys collapse into one entry. A null comparer falls back to the key type's default
    /// equality.
    /// </summary>
    public static HashSet<TKey> ToHashSet<TSource, TKey>(
       this IEnumerable<TSource> source,
       Func<TSource, TKey> selector,
       IEqualityComparer<TKey>? comparer = null)
    {
        return new HashSet<TKey>(source.Select(selector), comparer);
    }
}
