using Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages;

/// <summary>
/// Describes an API service responsible for managing the supported languages / support user language service
/// </summary>
public sealed class AvailableLanguagesService : IAvailableLanguagesService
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
    public AvailableLanguagesService(IReadableApiGateway gateway, IConfigurationService configurationService)
    {
        Gateway = gateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Gets all languages which are supported within the backend
    /// </summary>
    /// <returns>Returns a list containing all supported languages within a single list item <see cref="SingleLanguage"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<List<SingleLanguage>> GetAvailableLanguages()
    {
        // All languages come from one GET. Each entry holds an ISO code and a description, and
        // both may be null.
        ApiResult<List<SingleLanguage>, ErrorFailedDescription> result = await Gateway.GetAsync<List<SingleLanguage>, ErrorFailedDescription>(ConfigurationService.AvailableLanguages);
        // An empty list is a successful answer, meaning the backend reported no languages. It is
        // not an error.
        if (result.Succeeded) return result.SuccessContent;

        // A failing status throws with the status code and the whole error body instead of
        // returning a list.
        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}
