/*
 * Posts a WebsiteConnect record through an injected read-write gateway to a URI taken from
 * configuration, and turns an unsuccessful result into an exception. The gateway and configuration
 * service are injected once and shared by every call. The URI is looked up at each call rather
 * than stored in a field.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.WebsiteConnects.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.WebsiteConnects
{
    public class WebsiteConnectsService : IWebsiteConnectsService
    {
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public WebsiteConnectsService(IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task SetWebsiteConnects(WebsiteConnect websiteConnects)
        {
            var result = await this.WriteGateway.PostAsync<WebsiteConnect, ErrorFailedDescription>(ConfigurationService.WebsiteConnectsUri, websiteConnects);
            // A failed post throws GatewayFailedException carrying the status code and failure
            // content, so callers never get a silent return on failure.
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
