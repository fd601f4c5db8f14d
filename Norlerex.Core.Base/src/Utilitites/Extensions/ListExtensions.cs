/*
 * Wraps a single item in a new one-element list; a null item still gives one element.
 */
using System.Collections.Generic;

namespace Norlerex.Core.Base.Utilitites.Extensions;
public static class ListExtensions
{
    public static List<T> AsList<T>(this T item) =>
    new List<T> { item };
}
