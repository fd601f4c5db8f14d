/*
 * Changes the active program on an Ast5-family device in three steps: it reads the current
 * settings page, lets the parsing service apply the new program number, and posts the full result
 * back as a form. The read is a download of the cgiread path with a request query, and the write
 * is a POST to the same path without one. Optional values from the caller are merged last, so they
 * override both the parsed settings and the fixed control fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;

namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast5
{
    public class Ast5SettingsAlgorithm : IConcreteSenderForSettings
    {
        private const string SettingsUrl = @"/cgi-bin/cgiread";
        private const string SettingsUrlForRequest = @"/cgi-bin/cgiread?site=-&request=2&mode=1";
        private readonly IHttpClient HttpClient;
        private readonly Ast5SettingsParsingService AstSettingsParsingService;
        private readonly IDownloadService DownloadService;

        public Ast5SettingsAlgorithm(IHttpClient httpClient, IDownloadService downloadService, Ast5SettingsParsingService parsingService)
        {
            HttpClient = httpClient;
            DownloadService = downloadService;
            AstSettingsParsingService = parsingService;
        }

        public async Task<bool> SetProgrammNumberAsync(string address, int programNumber,
            CancellationToken cancelToken, IDictionary<string, string> optionalValues = null)
        {
            // Any exception, including cancellation through cancelToken, is caught and reported as
            // false, so callers cannot tell a refused write from a network error.
            try
            {
                var siteContent = await GetSiteContent(address, cancelToken);

                var ast5Setting = AstSettingsParsingService.SetProgramNumber(siteContent, programNumber);
                var dictionary = ast5Setting.ToDictionary<string>();
                dictionary.Add("ethipactive", "");
                dictionary.Add("reset", "0");
                dictionary.Add("ddefault", "0");
                dictionary.Add("site", "2");
                dictionary.Add("mode", "1");

#pragma warning disable CA1308 // Normalize strings to uppercase
                dictionary.RenameKey("WZ_Kalibrierwert".ToLowerInvariant(),"WZ_Kalibrierwert");
#pragma warning restore CA1308 // Normalize strings to uppercase

                if (optionalValues!=null)
                {
                    foreach (var s in optionalValues)
                    {
                        // Indexer assignment replaces a value whose key already exists and adds
                        // the key otherwise, unlike Add above.
                        dictionary[s.Key] = s.Value;
                    }
                }
                
                var content=new FormUrlEncodedContent(dictionary.AsEnumerable());

                var systemMessages =
                    await HttpClient.PostAsync($@"http://{address}{SettingsUrl}", content, cancelToken);
                
                // Only the HTTP status decides the result; the response body is not read.
                return systemMessages.IsSuccessStatusCode;
            }
            catch 
            {
                return false;
            }
        }

        private async Task<string> GetSiteContent(string address, CancellationToken cancelToken)
        {
            var url = address.HttpUrlWithPath(SettingsUrlForRequest);
            return await DownloadService.DownloadSiteAsync(url, cancelToken);
        }
    }
}
