/*
 * Registers the language and wide-area-network middleware on the pipeline. The order of these
 * calls at startup decides which runs first, and constructor dependencies are resolved from the
 * service container.
 */
using Norlerex.Smart.Website.Infrastructure.Middleware;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public static class MiddlewareExtensions
    {
        public static IApplicationBuilder UseRequestLanguage(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<RequestLanguageMiddleware>();
        }
        public static IApplicationBuilder UseWideAreaNetworkAccess(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<WideAreaNetworkAccessMiddleware>();
        }
    }
}
