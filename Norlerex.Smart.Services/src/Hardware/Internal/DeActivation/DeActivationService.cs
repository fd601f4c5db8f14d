using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.DeActivation;

/// <summary>
/// Describes an API service responsible for deactivating / shutting down a module / extension 
/// </summary>
public sealed class DeActivationService : IDeactivationService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadableApiGateway ApiGateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="fileApiGateway">The gateway through which all HTTP file based requests are sent</param>
    /// <param name="apiGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public DeActivationService(IFileApiGateway fileApiGateway, IReadableApiGateway apiGateway, IConfigurationService configurationService)
    {
        ApiGateway = apiGateway;
        ConfigurationService = configurationService;
        FileApiGateway = fileApiGateway;
    }

    /// <summary>
    /// Gets the file gateway in order to perform the requests
    /// </summary>
    public IFileApiGateway FileApiGateway { get; }

    /// <summary>
    /// Generates a new shutdown key
    /// </summary>
    /// <param name="moduleId">The module id to generate a shutdown key for</param>
    /// <returns>Returns the <see cref="ReleaseKeyFile"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<ReleaseKeyFile> Deactivate(string moduleId)
    {
        // Deactivation is a GET with the module id as the last segment of the deactivation URI.
        // The backend answers with a release key file (name and content), which the caller must
        // keep.
        ApiResult<ReleaseKeyFile, ErrorFailedDescription> result = await ApiGateway.GetAsync<ReleaseKeyFile, ErrorFailedDescription>(new Uri($"{ConfigurationService.DeActivationUri}/{moduleId}"));
        // No file is returned on failure. The exception carries the status code and the whole
        // error body.
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }
}
