/*
 * Downloads a whole page as text and returns a slice of at most 255 characters from StartPosition,
 * together with the full length, so the caller can request further slices.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.UrlQuery
{

    /// <summary>
    /// This class handles queries for Url based contents and returns parts of a web-page depending on the passed parameters / properties.
    /// </summary>
    public class UrlQueryHandler
    {
        private readonly IHttpClient HttpClient;

        public UrlQueryHandler(IHttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public async Task<UrlQueryResult> HandleQueryAsync(UrlQueryInput input)
        {
            string websiteContentFull = await HttpClient.GetStringAsync(new Uri(input.Url));
            var totalLength = websiteContentFull.Length;

            // Start is clamped to 0..length: with a 1000-character page, start 900 yields 100
            // characters and start 2000 yields an empty slice.
            var startPosition = input.StartPosition > 0 ? Math.Min(input.StartPosition, totalLength) : 0;

            var endPosition = Math.Min(startPosition + 255, totalLength);
            var requestedRange = websiteContentFull.Substring(startPosition, endPosition - startPosition);

            return new UrlQueryResult
            {
                WebsiteContent = requestedRange,
                CompleteLength = totalLength
            };
        }
    }
}
