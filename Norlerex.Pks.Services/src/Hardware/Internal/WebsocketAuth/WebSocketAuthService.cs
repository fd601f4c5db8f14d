/*
 * Fetches a new websocket token from a configured URI with one GET request through the read-only
 * gateway. On success the response body is returned as the token string. On any other result a
 * GatewayFailedException carries the status code. The service keeps no state besides the injected
 * gateway and configuration, so each call makes a fresh request.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Internal.WebsocketAuth
{
    public sealed class WebSocketAuthService : IWebsocketAuthService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public WebSocketAuthService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        public async Task<string> CreateANewToken()
        {
            var result =
                await Gateway.GetAsync<string, ErrorFailedDescription>(ConfigurationService.CreateNewWebSocketToken);
            if (result.Succeeded) return result.SuccessContent;
            // Unlike the other services, only the description is passed on; it is null when
            // FailureContent is null.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent?.Description);
        }
    }
}
