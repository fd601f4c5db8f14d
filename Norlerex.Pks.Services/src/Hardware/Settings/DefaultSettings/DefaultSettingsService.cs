/*
 * Triggers a reset to default settings by a single POST to the configured DefaultSettingsUri, and
 * does not read the response. A failure surfaces as GatewayFailedException with the status code
 * and the ErrorFailedDescription content.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Settings.DefaultSettings
{
    public  class DefaultSettingsService: IDefaultSettingsService
    {
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public DefaultSettingsService(IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task RestoreDefaultSettings()
        {
            // The body is string.Empty rather than null, and the string success content is
            // ignored.
            var result = await WriteGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.DefaultSettingsUri, string.Empty);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
