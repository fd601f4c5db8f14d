using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.Demo;


/// <summary>
/// Describes an API service responsible for managing the demo licences
/// </summary>
public sealed class DemoLicenceService : IDemoLicenceService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadableApiGateway ReadableGateway;

    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadWriteApiGateway ReadWriteGateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;


    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="readableGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="readWriteGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public DemoLicenceService(IReadableApiGateway readableGateway, IReadWriteApiGateway readWriteGateway, IConfigurationService configurationService)
    {
        ReadableGateway = readableGateway;
        ReadWriteGateway = readWriteGateway;
        ConfigurationService = configurationService;
    }


    /// <summary>
    /// Gets the information about the demo licence
    /// </summary>
    /// <returns>Returns the <see cref="DemoLicence"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<DemoLicence> GetLicenceInformation()
    {
        // Validity, expiry and remaining days are decided by the backend and returned as sent.
        // IsDemoExpired is derived locally and is true only when the remaining days are exactly 0.
        ApiResult<DemoLicence, ErrorFailedDescription> result = await ReadableGateway.GetAsync<DemoLicence, ErrorFailedDescription>(ConfigurationService.DemoLicence);
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }

    /// <summary>
    /// Resets the demo licence
    /// </summary>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task Reset()
    {
        // The reset endpoint is the demo licence URI with "/reset" appended. For example, a URI
        // ending in /demo becomes /demo/reset.
        var url = ConfigurationService.DemoLicence?.ToString() + "/reset";
        // The POST carries no body and goes through the write gateway because it changes backend
        // state. The string response is discarded; a failing status throws.
        ApiResult<string, ErrorFailedDescription> result = await ReadWriteGateway.PostAsync<string, ErrorFailedDescription>(new Uri(url), null);
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}
