using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;

/// <summary>
/// Service responsible to get and save general setting.
/// </summary>
public sealed class GeneralSettingsService : IGeneralSettingsService 
{
    private readonly IReadableApiGateway ReadGateway;
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;

    public GeneralSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, 
        IConfigurationService configurationService) {

        ReadGateway = readGateway;
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Get general setting from backend service
    /// </summary>
    /// <returns></returns>
    /// <exception cref="GatewayFailedException">Gateway throws this exception if an error occurred while getting general setting from api.</exception>
    public async Task<GeneralSetting> GetGeneralSetting() {
        // The success content is returned unchecked, so a successful response with an empty body
        // reaches callers as null.
        var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);

        if (result.Succeeded) {
            return result.SuccessContent!;
        }

        // Any non-success result becomes a GatewayFailedException that carries the status code and
        // the error description from the API.
        throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
    }

    /// <summary>
    /// Save general setting on backend service.
    /// </summary>
    /// <param name="generalSetting"></param>
    /// <returns></returns>
    /// <exception cref="GatewayFailedException">Gateway throws this exception if an error occurred while updating general setting at api.</exception>
    public async Task SaveGeneralSetting(GeneralSetting generalSetting) {
        // Saving posts to the same URI the read uses; the API tells reading and saving apart by
        // the HTTP method.
        var result = await WriteGateway.PostAsync<GeneralSetting, ErrorFailedDescription> (ConfigurationService.GeneralSettingsUri, generalSetting);
        
        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    }

    /// <summary>
    /// Fetches the whole general setting and returns only its two-letter language code, so it costs
    /// one full settings request.
    /// </summary>
    public async Task<string> GetSystemLanguage() {
        var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);

        if (result.Succeeded) {
            return result.SuccessContent!.SystemLanguage;
        }

        throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
    }
}
