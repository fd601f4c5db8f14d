/*
 * Adds a whole sequence to a concurrent bag.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class ConcurrencyBagExtensions
{
    /// <summary>
    /// Adds the elements one at a time, so other threads may see the range only partly added; the
    /// call as a whole is not atomic.
    /// </summary>
    public static void AddRange<T>(this ConcurrentBag<T> @this, IEnumerable<T> toAdd)
    {
        foreach (var element in toAdd)
        {
            @this.Add(element);
        }
    }
}
