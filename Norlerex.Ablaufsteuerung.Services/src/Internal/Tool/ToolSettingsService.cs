/*
 * Posts a ToolSetting to the URI the configuration service gives for internal tool settings, and
 * turns an unsuccessful gateway result into an exception. The read-write gateway and the
 * configuration service come in through the constructor and are the only state.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool
{
    public class ToolSettingsService : IToolSettingsService
    {
        private readonly IReadWriteApiGateway WriteGateway;

        private readonly IConfigurationService ConfigurationService;

        public ToolSettingsService(IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        ///     Sets the given tool's settings
        /// </summary>
        public async Task SetToolSettings(ToolSetting toolSettings)
        {
            // The URI property is read anew on each call rather than stored in this class.
            var result =
                await WriteGateway.PostAsync<ToolSetting, ErrorFailedDescription>(
                    ConfigurationService.ToolSettingsInternalUri, toolSettings);

            // A failed result becomes a GatewayFailedException with its status code and error
            // description; exceptions from PostAsync itself pass through unchanged.
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
