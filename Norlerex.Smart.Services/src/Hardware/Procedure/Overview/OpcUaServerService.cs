using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview;

/// <summary>
/// Service responsible to perform opa ua methods via api
/// </summary>
public sealed class OpcUaServerService : IOpcUaServerService
{
    private readonly IReadableApiGateway ReadGateway;
    private readonly IConfigurationService ConfigurationService;

    public OpcUaServerService(IReadableApiGateway readGateway, IConfigurationService configurationService) 
    {
        ReadGateway = readGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Get state info from procedure api.
    /// </summary>
    /// <returns>
    /// The state info of the OPC UA server.
    /// </returns>
    /// <exception cref="GatewayFailedException">Gateway will throw an exception, if api is not available or the state info could not be loaded.</exception>
    public async Task<OpcUaStateInfo> GetStateInfo() 
    {
        // Reports only whether the OPC UA server is started, not its configuration.
        var result = await ReadGateway.GetAsync<OpcUaStateInfo, ErrorFailedDescription>(ConfigurationService.OpcaUaStateInfoUri);

        if (result.Succeeded) 
        {
            return result.SuccessContent!;
        }

        throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
    }
}
