/*
 * Identifies which controller model answers at an address by fetching its root page and reading
 * its HTML title. DetectHardwareTypeAsync turns the address into a root URL and downloads it
 * through the injected IDownloadService. ExtractTitleFromSite then pulls out the title text, and
 * HardwareTypeMapping.GetHardwareType converts it, so a page without a title maps to
 * HardwareType.None.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;

namespace Norlerex.Ast.Communication.HardwareDetection.Default
{
    ///<inheritdoc cref="IHardwareDetectionService"/>
    public class AstHardwareDetectionService : IHardwareDetectionService
    {
        /// <summary>
        /// Case-insensitive match on the first title element. The title group takes word runs plus
        /// hyphen, underscore, parentheses, dot and space, so "&lt;TITLE&gt;AST11
        /// Controller&lt;/TITLE&gt;" yields "AST11 Controller".
        /// </summary>
        public static readonly Regex RegexSiteTitle =
            new Regex("(?i:<Title>(?<title>(?:\\w+|[-_() .]?)+)\\s*</Title>)");

        private readonly IDownloadService MyWebClient;

        ///<inheritdoc cref="IHardwareDetectionService"/>
        public AstHardwareDetectionService(IDownloadService webClient)
        {
            MyWebClient = webClient;
        }

        ///<inheritdoc cref="IHardwareDetectionService"/>>
        public async Task<HardwareType> DetectHardwareTypeAsync(string address, CancellationToken cancellationToken)
        {
            var fullAddress = address.HttpUrlWithPath("");
            var siteContent = await MyWebClient.DownloadSiteAsync(fullAddress, cancellationToken, 4);

            var titleFromSite = ExtractTitleFromSite(siteContent);

            return HardwareTypeMapping.GetHardwareType(titleFromSite);
        }

        private static string ExtractTitleFromSite(string siteContent)
        {
            // When no title element matches, an empty title is returned, which GetHardwareType
            // maps to None.
            if (!RegexSiteTitle.IsMatch(siteContent))
            {
                return string.Empty;
            }

            var match = RegexSiteTitle.Match(siteContent);
            return match.Groups["title"].Value;
        }
    }
}
