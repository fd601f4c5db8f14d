/*
 * Rewrites a file under the web root so that its first quoted http URL on port 8081 points at the
 * local IPv4 address of the current request's connection, followed by the configured API version
 * path.
 */
using System.IO;
using System.Text.RegularExpressions;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Infrastructure
{
    public class SwaggerIpReplacer
    {
        private readonly IConfigurationService ConfigurationService;
        private readonly IHttpContextAccessor HtpContextAccessor;
        private readonly IWebHostEnvironment WebHostEnvironment;
        public SwaggerIpReplacer(IWebHostEnvironment webHostEnvironment, IHttpContextAccessor htpContextAccessor, IConfigurationService configurationService)
        {
            ConfigurationService = configurationService;
            WebHostEnvironment = webHostEnvironment;
            HtpContextAccessor = htpContextAccessor;
        }

        public virtual void ReplaceDummyIpWithRealIp(string path)
        {
            var dir = Path.Combine(WebHostEnvironment.WebRootPath, path);
            // MapToIPv4 turns an IPv4-mapped IPv6 address into dotted form. An active HttpContext
            // is required.
            var localIp = HtpContextAccessor.HttpContext.Connection.LocalIpAddress.MapToIPv4();
            var ipV4 = localIp.ToString();

            var textToReplaceIn = File.ReadAllText(dir);
            
            var pattern = new Regex("'http://(.*):8081(.*)'", RegexOptions.IgnoreCase);
            var newText = pattern.Replace(textToReplaceIn, "'http://" + ipV4 + ":8081" + ConfigurationService.ApiVersionUri + "'", 1);

            File.WriteAllText(dir, newText);
        }
    }
}
