using Norlerex.Smart.Services.Hardware.Internal.Security.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.Security;

/// <summary>
/// Describes an API service responsible for managing the authentication api section
/// </summary>
public sealed class AuthenticationService : IAuthenticationService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadWriteApiGateway Gateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="gateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public AuthenticationService(IReadWriteApiGateway gateway, IConfigurationService configurationService)
    {
        Gateway = gateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Authenticates a specific user
    /// </summary>
    /// <param name="userCredentails">The user to authenticate</param>
    /// <returns>Returns the <see cref="UserAuthenticationResult"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<UserAuthenticationResult> Authenticate(UserCredentails userCredentails)
    {
        // The credentials object is sent as the POST body. On success the backend answers with the
        // user id, the user group and the API token used for later calls.
        ApiResult<UserAuthenticationResult, ErrorFailedDescription> result = await Gateway.PostAsync<UserAuthenticationResult, ErrorFailedDescription>(ConfigurationService.UserAuthenticationUri, userCredentails);
        if (result.Succeeded) return result.SuccessContent;

        // On failure no result object is returned. The GatewayFailedException carries the status
        // code and only the description text of the error body.
        throw new GatewayFailedException(result.StatusCode, result.FailureContent?.Description);
    }
}
