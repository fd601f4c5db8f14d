/*
 * Finds the smallest non-negative int missing from the input by counting up from zero, so {0,1,3}
 * gives 2.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Smart.WebApi.Infrastructure.Utils;

public static class EnumerableOperations
{
    public static int FirstAvailableInt(this IEnumerable<int> blockedIntegers)
    {
        return Enumerable.Range(0, int.MaxValue).Except(blockedIntegers).First();
    }
}
