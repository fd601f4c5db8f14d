/*
 * Strips a cache-busting segment from request paths before later middleware sees them.
 * UseCacheBurst registers CacheBurstMiddleware with either the caller's configuration delegate or
 * a default one that matches a GUID wrapped in double underscores. Invoke builds fresh options on
 * every request, rewrites the path when the pattern matches, then passes the request on.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Norlerex.Mvc.Core.CacheBurst
{
    public class CacheBurstMiddleware
    {
        private readonly RequestDelegate Next;
        private readonly Action<CacheBurstOptions> ConfigureOptions;

        public CacheBurstMiddleware(RequestDelegate next, Action<CacheBurstOptions> configureOptions)
        {
            Next = next;
            ConfigureOptions = configureOptions;
        }

        public async Task Invoke(HttpContext context)
        {
            // The delegate runs on every request, and a null delegate leaves Pattern and Replace
            // unset.
            var options = new CacheBurstOptions();
            ConfigureOptions?.Invoke(options);

            var matchPath = context.Request.Path.Value;
            var match = Regex.IsMatch(matchPath, options.Pattern);
            if (match == true)
            {
                // With the default options,
                // "/__0123abcd-0000-0000-0000-000000000000__/css/site.css" becomes
                // "/css/site.css".
                context.Request.Path = Regex.Replace(matchPath, options.Pattern, options.Replace);
            }
            await Next(context);
        }
    }

    public static class CacheBurstMiddlewareExtensions
    {
        public static IApplicationBuilder UseCacheBurst(this IApplicationBuilder builder, Action<CacheBurstOptions> configureOptions)
        {
            return builder.UseMiddleware<CacheBurstMiddleware>(configureOptions);
        }

        public static IApplicationBuilder UseCacheBurst(this IApplicationBuilder builder)
        {
            void configerOptions(CacheBurstOptions options)
            {
                // Replacing with one slash keeps the separators on both sides of the removed
                // segment.
                options.Pattern = @"/__[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}__/";
                options.Replace = @"/";
            }

            return builder.UseMiddleware<CacheBurstMiddleware>((Action<CacheBurstOptions>)configerOptions);
        }
    }
}
