/*
 * Reads and saves the AstSetting object, using the same configured AstSettingsUrl for both
 * directions. The read gateway GETs the setting. The read-write gateway POSTs the whole object
 * back. Either call throws GatewayFailedException with the status code and the
 * ErrorFailedDescription content when it does not succeed.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Settings.AstSettings
{
    public class AstSettingService: IAstSettingService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public AstSettingService(IReadableApiGateway readGateway,
                                    IReadWriteApiGateway writeGateway,
                                    IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<AstSetting> GetAstSettings()
        {
            // GET and POST share this URL, so changing AstSettingsUrl in the configuration moves
            // both reading and saving.
            var result = await ReadGateway.GetAsync<AstSetting, ErrorFailedDescription>(ConfigurationService.AstSettingsUrl);

            if (result.Succeeded)
                return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveAstSettings(AstSetting setting)
        {
            // The setting is sent as the POST body. The response is typed as AstSetting but
            // discarded, so the passed object is not refreshed from the server.
            var result =
                await WriteGateway.PostAsync<AstSetting, ErrorFailedDescription>(ConfigurationService.AstSettingsUrl, setting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
