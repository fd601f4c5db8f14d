using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Procedure.Settings;

/// <summary>
/// Service responsable to get and save Procedure settings via api.
/// </summary>
public sealed class ProcedureSettingsService : IProcedureSettingsService 
{
    private readonly IReadableApiGateway ReadGateway;
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;

    public ProcedureSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, 
        IConfigurationService configurationService) {

        ReadGateway = readGateway;
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Get procedure settings.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if the api is not available or procedure settings is not available.</exception>
    public async Task<ProcedureSetting> GetProcedureSetting() {
        // Reads the procedure server settings: auto start, port, and address or host name.
        var result = await ReadGateway.GetAsync<ProcedureSetting, ErrorFailedDescription>(ConfigurationService.ProcedureSettingsUri);

        if (result.Succeeded) {
            return result.SuccessContent!;
        }

        throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
    }

    /// <summary>
    /// Save procedure settings.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway will throw an exception, if api is not available or procedure settings could not be saved.</exception>
    public async Task SaveProcedureSetting(ProcedureSetting procedureSetting) {
        // Posts to the same URI as the read; the API checks the model, including the port range.
        var result = await WriteGateway.PostAsync<ProcedureSetting, ErrorFailedDescription>(ConfigurationService.ProcedureSettingsUri, procedureSetting);

        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    }
}
