/*
 * Changes the program number on a device over HTTP by reading its settings, changing them and
 * posting them back. SetProgrammNumberAsync first downloads the settings page through
 * GetSiteContent. The parsing service writes the new program number into a settings object, which
 * becomes a key/value dictionary. One key's casing is corrected, and caller-supplied values are
 * laid over the result. The whole set is then posted as a URL-encoded form to the same path it was
 * read from. Every failure, from download to post, collapses into a false result.
 */
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast11
{
    public class Ast11SettingsAlgorithm : IConcreteSenderForSettings
    {
        /// <summary>
        /// One path serves both the download and the post, so reading and writing always address
        /// the same device page.
        /// </summary>
        private const string SettingsUrl = "/cgi-bin/cgiread?site=-&request=2&mode=1";

        private readonly IHttpClient HttpClient;
        private readonly IAstSettingsParsingService AstSettingsParsingService;
        private readonly IDownloadService DownloadService;

        public Ast11SettingsAlgorithm(
            IHttpClient httpClient,
            IDownloadService downloadService,
            IAstSettingsParsingService parsingService)
        {
            this.HttpClient = httpClient;
            this.DownloadService = downloadService;
            this.AstSettingsParsingService = parsingService;
        }

        /// <summary>
        /// Returns true only when the post gets a 2xx status; false covers both an unsuccessful
        /// status and any exception along the way.
        /// </summary>
        public async Task<bool> SetProgrammNumberAsync(string address, int programNumber, CancellationToken cancelToken,
            IDictionary<string, string> optionalValues = null)
        {
            try
            {
                string settingsPage = await this.GetSiteContent(address, cancelToken);
                var settings = this.AstSettingsParsingService.SetProgramNumber(settingsPage, programNumber);
                var settingsDictionary = settings.ToDictionary<string>();
                // The dictionary holds this key in lower case. The rename turns it back into the
                // property's exact spelling, which is the form that ends up in the posted form
                // body.
                settingsDictionary.RenameKey(nameof(Ast11Settings.WZ_Kalibrierwert).ToLowerInvariant(), nameof(Ast11Settings.WZ_Kalibrierwert));

                if (optionalValues != null)
                {
                    foreach (var optValue in optionalValues)
                    {
                        // The indexer overwrites a key that is already present and adds one that
                        // is not. For example, an optional entry for a parsed key replaces the
                        // parsed value, while an unknown key becomes an extra form field.
                        settingsDictionary[optValue.Key] = optValue.Value;
                    }
                }

                var payload = new FormUrlEncodedContent(settingsDictionary);
                // The URL is built by interpolation here but through HttpUrlWithPath in
                // GetSiteContent; both end in SettingsUrl.
                var response = await this.HttpClient.PostAsync(
                    $"http://{address}{SettingsUrl}", payload, cancelToken);

                return response.IsSuccessStatusCode;
            }
            catch
            {
                // Cancellation lands here as well, so a caller cannot tell a cancelled request
                // from a failed one.
                return false;
            }
        }

        /// <summary>
        /// Builds the page URL from the bare address with HttpUrlWithPath and returns the
        /// downloaded page as text.
        /// </summary>
        private async Task<string> GetSiteContent(string address, CancellationToken cancelToken)
        {
            var routeAddress = address.HttpUrlWithPath(SettingsUrl);
            return await this.DownloadService.DownloadSiteAsync(routeAddress, cancelToken);
        }
    }
}
