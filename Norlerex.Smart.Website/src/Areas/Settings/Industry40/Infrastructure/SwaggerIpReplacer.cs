/*
 * Rewrites the server addresses in a YAML file under the web root so they point at this device.
 * The first quoted http address and the first quoted https address each get the connection's local
 * IPv4 address, the configured HTTP or HTTPS API port and the API version path. The file on disk
 * is overwritten, so later readers see the new addresses.
 */
using Norlerex.Smart.Services.Infrastructure.Configuration;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.Website.Areas.Settings.Industry40.Infrastructure
{
    public class SwaggerIpReplacer
    {
        private readonly IWebHostEnvironment WebHostEnvironment;
        private readonly IHttpContextAccessor HtpContextAccessor;
        private readonly IConfigurationService ConfigurationService;

        public SwaggerIpReplacer(IWebHostEnvironment webHostEnvironment,
                                IHttpContextAccessor htpContextAccessor,
                                IConfigurationService configurationService)
        {
            ConfigurationService = configurationService;
            WebHostEnvironment = webHostEnvironment;
            HtpContextAccessor = htpContextAccessor;
        }

        public void ReplaceDummyIpWithRealIp(string path)
        {
            string filePath = Path.Combine(WebHostEnvironment.WebRootPath, path);

            // MapToIPv4 gives the dotted IPv4 form for an IPv4-mapped address.
            string deviceIp = HtpContextAccessor.HttpContext.Connection.LocalIpAddress.MapToIPv4().ToString();
            string content = File.ReadAllText(filePath);

            Regex httpRegex = new("'http://(.*):(.*)'", RegexOptions.IgnoreCase);
            string newContent = httpRegex.Replace(content, "'http://" + deviceIp + ":" + ConfigurationService.ApiHttpPort + ConfigurationService.ApiVersionUri + "'", 1);

            Regex httpsRegex = new("'https://(.*):(.*)'", RegexOptions.IgnoreCase);
            newContent = httpsRegex.Replace(newContent, "'https://" + deviceIp + ":" + ConfigurationService.ApiHttpsPort + ConfigurationService.ApiVersionUri + "'", 1);

            // The rewritten text replaces the file, so the YAML served afterwards carries the
            // address of this request.
            File.WriteAllText(filePath, newContent);
        }
    }
}
