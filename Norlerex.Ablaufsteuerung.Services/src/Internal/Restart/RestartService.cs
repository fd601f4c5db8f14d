/*
 * Asks the device to restart by posting to the configured internal restart address through the
 * read-write gateway. It throws GatewayFailedException when the call does not succeed.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Restart
{
    public class RestartService : IRestartService
    {
        private readonly IConfigurationService ConfigurationService;
        private readonly IReadWriteApiGateway WriteApiGateway;

        public RestartService(IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task RestartAst()
        {
            // The request has a null body, and the string success content is ignored; only success
            // or failure matters.
            ApiResult<string, ErrorFailedDescription> apiResult = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.InternalRestartUri, null);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }
        }
    }
}
