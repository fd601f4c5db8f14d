using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Internal.WebsocketAuth;

/// <summary>
/// Describes an API service responsible for managing the web socket API sections
/// </summary>
public sealed class WebSocketAuthService : IWebsocketAuthService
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
    public WebSocketAuthService(IReadableApiGateway gateway, IConfigurationService configurationService)
    {
        Gateway = gateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Creates a new websocket token
    /// </summary>
    /// <returns>Returns the newly created user token</returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<string> CreateANewToken()
    {
        // The token is fetched with a GET through the read-only gateway from the configured token
        // URI. The backend returns it as a plain string body.
        ApiResult<string, ErrorFailedDescription> result = await Gateway.GetAsync<string, ErrorFailedDescription>(ConfigurationService.CreateNewWebSocketToken);
        if (result.Succeeded) return result.SuccessContent;

        // Only the Description text of the error body goes into the exception. Most other services
        // here pass the whole ErrorFailedDescription instead.
        throw new GatewayFailedException(result.StatusCode, result.FailureContent?.Description);
    }
}
