using Norlerex.Smart.Services.Hardware.Internal.Activation.Model;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.Activation;

/// <summary>
/// Describes an API service responsible for activating a system / license / extension
/// </summary>
public sealed class ActivationService : IActivationService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadableApiGateway ReadableApiGateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Gets the gateway through which all HTTP write requests are sent
    /// </summary>
    public IReadWriteApiGateway WriteApiGateway { get; }

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="writeApiGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="readableApiGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public ActivationService(IReadWriteApiGateway writeApiGateway, IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
    {
        ReadableApiGateway = readableApiGateway;
        ConfigurationService = configurationService;
        WriteApiGateway = writeApiGateway;
    }

    /// <summary>
    /// Activates the system / license / extension with the release key which has been manually loaded from access / usb storage device
    /// </summary>
    /// <param name="releaseKeyFile">The release key file with the release key in order to activate this module</param>
    /// <param name="moduleId">The module to activate</param>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task PostAsync(ReleaseKeyFile releaseKeyFile, string moduleId)
    {
        // This POSTs to the same URI that GetRequestKey reads. The GET yields the request key, and
        // this call submits the matching release key file as the body.
        ApiResult<ReleaseKeyFile, ErrorFailedDescription> result = await WriteApiGateway.PostAsync<ReleaseKeyFile, ErrorFailedDescription>(new Uri($"{ConfigurationService.ActivationUri}/{moduleId}"), releaseKeyFile);
        // The response is typed as ReleaseKeyFile but is not used. Callers only learn success or
        // an exception.
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }

    /// <summary>
    /// Gets the <see cref="ActivationRequest"/> model to transfer the request key file and optionaly if existing the previous release key (shutdown key)
    /// </summary>
    /// <param name="moduleId">The module to activate</param>
    /// <returns>Returns the <see cref="ActivationRequest"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<ActivationRequest> GetRequestKey(string moduleId)
    {
        // The result holds the request key file and, if the module was shut down before, the
        // previous shut-down key. Either may be null.
        ApiResult<ActivationRequest, ErrorFailedDescription> result = await ReadableApiGateway.GetAsync<ActivationRequest, ErrorFailedDescription>(new Uri($"{ConfigurationService.ActivationUri}/{moduleId}"));
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }
}
