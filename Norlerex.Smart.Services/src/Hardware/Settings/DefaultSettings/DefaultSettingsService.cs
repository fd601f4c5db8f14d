using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Settings.DefaultSettings;

/// <summary>
/// Service responsible to restore all settings which affects the backend.
/// </summary>
public class DefaultSettingsService : IDefaultSettingsService 
{
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;

    public DefaultSettingsService(IReadWriteApiGateway writeGateway, IConfigurationService configurationService) {
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Restore default settings at the backend.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if some settings are not restored.</exception>
    public async Task RestoreDefaultSettings() {
        // The restore carries no data, so an empty string is posted as the request body.
        var result = await WriteGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.DefaultSettingsUri, string.Empty);
        
        // A failure can leave some settings restored and others not; this method does no rollback.
        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    } 
}
