using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using System.Globalization;

namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;

/// <summary>
/// Describes an API service responsible for managing the avaibable modules / extensions which can be activated
/// </summary>
public sealed class ActivatableModulesService : IActivatableModulesService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadableApiGateway Gateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="gateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public ActivatableModulesService(IReadableApiGateway gateway, IConfigurationService configurationService)
    {
        Gateway = gateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Gets all available modules
    /// </summary>
    /// <returns>Returns a list containing all available modules <see cref="ActivatableModule"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<List<ActivatableModule>> GetActivatableModules()
    {
        // All modules come from one GET against the modules URI. A failing status throws before
        // anything is returned.
        ApiResult<List<ActivatableModule>, ErrorFailedDescription> result = await Gateway.GetAsync<List<ActivatableModule>, ErrorFailedDescription>(ConfigurationService.ActivatableModulesUri);
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }

    /// <summary>
    /// Gets an avaibale module by its id
    /// </summary>
    /// <param name="moduleId">The module id to get</param>
    /// <returns>Returns an <see cref="ActivatableModule"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<ActivatableModule> GetActivatableModule(string moduleId)
    {
        // A single module is addressed by appending its id as the last path segment of the modules
        // URI.
        ApiResult<ActivatableModule, ErrorFailedDescription> result = await Gateway.GetAsync<ActivatableModule, ErrorFailedDescription>(new Uri($"{ConfigurationService.ActivatableModulesUri}/{moduleId.ToString(CultureInfo.InvariantCulture)}"));
        if (result.Succeeded) return result.SuccessContent;

        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }

    /// <summary>
    /// Checks if a specified module is activated or not
    /// </summary>
    /// <param name="moduleId">The module id to check</param>
    /// <returns>Returns true if activated or false if not</returns>
    public async Task<bool> IsActivated(string moduleId)
    {
        // Each check performs a full GET of the module. A GatewayFailedException from the lookup
        // propagates, so a failed request is never reported as false.
        ActivatableModule module = await GetActivatableModule(moduleId);
        // This is the same rule as ActivatableModule.IsLicenced: only Activated counts, and every
        // other state gives false.
        return module.State == ActivationState.Activated;
    }
}
