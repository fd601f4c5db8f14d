/*
 * Reads the device's system settings page, rebuilds its form values with contmode set to 2 and the
 * caller's address, and posts them back. Returns true only if the post gets a success status.
 */
using System.Threading.Tasks;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;
using Norlerex.Ast.Communication.Infrastructure.Extensions;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.GeneralSettings
{
  public class ComCenterGeneralSettingsAlgorithm
  {
    private const string UrlPartSysSettings = "/cgi-bin/cgiread?site=-&request=syssettings&args=&mode=2-";

    private readonly IHttpClientService HttpClientService;

    private readonly ComCenterGeneralSettingsParsingService ComCenterGeneralSettingsParsingService;

    public ComCenterGeneralSettingsAlgorithm(IHttpClientService httpClientService, ComCenterGeneralSettingsParsingService comCenterGeneralSettingsParsing)
    {
      HttpClientService = httpClientService;
      HttpClientService = httpClientService;
      ComCenterGeneralSettingsParsingService = comCenterGeneralSettingsParsing;
    }

    public async Task<bool> SetHttpProgramChoice(string address)
    {
      try
      {
        // Any exception from fetching, parsing or posting is caught below and reported as false,
        // the same as a failed status, so callers cannot tell these cases apart.
        var siteContent = await HttpClientService.GetSiteContent(address, UrlPartSysSettings);

        var updatedSettingsParams = ComCenterGeneralSettingsParsingService.SetHttpProgramChoice(siteContent, address);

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
