/*
 * Extension methods that add the request-language and wide-area-network access middleware to the
 * pipeline; they run in the order these calls are made at startup.
 */
namespace Norlerex.Pks.Website.Infrastructure.Middleware
{
    using Microsoft.AspNetCore.Builder;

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
