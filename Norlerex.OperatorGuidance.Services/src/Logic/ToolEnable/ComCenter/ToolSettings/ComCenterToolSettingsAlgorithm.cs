/*
 * Reads and writes the tool settings page of a ComCenter device over HTTP through
 * IHttpClientService. EnableTool and DisableTool report success at once and send no request.
 * SetStartArt fetches the current settings page and has the parsing service copy its values and
 * insert the new start type. It then converts the result to a name/value dictionary and posts it
 * back as form data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.ToolSettings
{
    public class ComCenterToolSettingsAlgorithm
    {
        private const string UrlPartToolSettings = "/cgi-bin/cgiread?site=-&request=toolsettings&args=&mode=2-";

        private readonly IHttpClientService HttpClientService;
        private readonly ComCenterToolSettingsParsingService ComCenterToolSettingsParsing;
        private readonly IUserConfiguration UserConfiguration;

        public ComCenterToolSettingsAlgorithm(IHttpClientService httpClientService, ComCenterToolSettingsParsingService comCenterToolSettingsParsing, IUserConfiguration userConfiguration)
        {
            HttpClientService = httpClientService;
            ComCenterToolSettingsParsing = comCenterToolSettingsParsing;
            UserConfiguration = userConfiguration;
        }

        public Task<bool> EnableTool(string address)
        {
            return Task.FromResult(true);
        }

        public Task<bool> DisableTool(string address)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Any exception while fetching, parsing, converting or posting is swallowed and reported
        /// as false; otherwise the result is whatever the post returns.
        /// </summary>
        private async Task<bool> SetStartArt(string address, string startArt)
        {
            try
            {

                var siteContent = await HttpClientService.GetSiteContent(address, UrlPartToolSettings);
                var updatedSettingsParams = ComCenterToolSettingsParsing.SetStartArt(siteContent, startArt);

                var nameValueCollection = updatedSettingsParams.ToDictionary<string>();
                return await HttpClientService.PostHtmlFormData(address, nameValueCollection);
            }
            catch
            {
                return false;
            }
        }
    }
}
