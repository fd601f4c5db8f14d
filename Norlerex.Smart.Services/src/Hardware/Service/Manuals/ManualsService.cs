using Norlerex.Smart.Services.Hardware.Service.Manuals.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Service.Manuals;
/// <summary>
/// System Manuals service helper class to group logic concerning this service.
/// </summary>
public sealed class ManualsService : IManualsService 
{
    private readonly IReadableApiGateway ReadableApiGateway;
    private readonly IConfigurationService ConfigurationService;



    /// <summary>
    /// The gateway and configuration come from dependency injection; this service keeps no state of
    /// its own.
    /// </summary>
    public ManualsService(IReadableApiGateway readableApiGateway, IConfigurationService configurationService) {
        
        ReadableApiGateway = readableApiGateway;
        ConfigurationService = configurationService;
    }
    /// <summary>
    /// Load manuals.
    /// </summary>
    /// <returns>Return list of manuals.</returns>
    /// <exception cref="GatewayFailedException">When loading manuals fail, this exception will be thrown.</exception>
    public async Task<ManualCollection> LoadManuals() {
          
        // One request returns both the manuals and the list of available languages as a single
        // collection.
        var result = await ReadableApiGateway.GetAsync<ManualCollection,ErrorFailedDescription> (ConfigurationService.ManualsUri);

        // A failed load throws instead of returning an empty collection, so callers must handle
        // GatewayFailedException.
        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }

        return result.SuccessContent!;
    }
}
