/*
 * Reads the latest final value from the device gateway at the configured URI. On success it maps
 * the answer into a new LatestFinalValueSmart. Any failure throws a GatewayFailedException with
 * the gateway's status code and failure content, so callers never get a null or partly filled
 * result.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData.LatestFinalValueObject;

public class LatestFinalValueObjectServiceSmart
{
    private readonly IReadableApiGateway ReadableApiGateway;
    private readonly IConfigurationService ConfigurationService;

    public LatestFinalValueObjectServiceSmart(IReadableApiGateway readableGateway,
        IConfigurationService configurationService)
    {
        ReadableApiGateway = readableGateway;
        ConfigurationService = configurationService;
    }
    
    public async Task<LatestFinalValueSmart> GetLatestFinalValueObject()
    {
        var result = await ReadableApiGateway.GetAsync<LatestFinalValue, ErrorFailedDescription>(ConfigurationService.LatestFinalValueUri);

        if (result.Succeeded)
        {
            LatestFinalValueSmart latestFinalValueObjectSmart = new();
            latestFinalValueObjectSmart.Map(result.SuccessContent);
            return latestFinalValueObjectSmart;
        }
            
        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}
