/*
 * Treats a request path as an action when it has a value and contains no dot, so "/Home/Index"
 * counts and "/site.css" does not.
 */
using Microsoft.AspNetCore.Http;

namespace Norlerex.Mvc.Core.Extensions.Http
{
    public static class PathStringExtensions
    {
        public static bool IsAction(this PathString pathString) => pathString.HasValue && !pathString.Value.Contains(".");
    }
}
