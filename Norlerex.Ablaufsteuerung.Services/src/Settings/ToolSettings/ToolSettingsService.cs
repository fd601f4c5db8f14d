/*
 * Reads and writes the tool settings at the single URI supplied by the configuration service.
 * Reads go through the read gateway and writes through the read-write gateway. Each method awaits
 * exactly one gateway call and turns an unsuccessful result into a GatewayFailedException carrying
 * the status code and the failure content, so callers get either data or an exception, never a
 * failed result object.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ToolSettings
{
    using System.Threading.Tasks;

    using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ToolSettings.Model;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

    public sealed class ToolSettingsService : IToolSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public ToolSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<ToolSetting> GetToolSettings()
        {
            var result = await ReadGateway.GetAsync<ToolSetting, ErrorFailedDescription>(ConfigurationService.ToolSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            // Reached only when the read did not succeed; the failure body is typed as
            // ErrorFailedDescription by the second generic argument.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveToolSettings(ToolSetting toolSetting)
        {
            var result = await WriteGateway.PostAsync<ToolSetting, ErrorFailedDescription>(ConfigurationService.ToolSettingsUri, toolSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Same POST as the typed overload, but the caller hands in the body as a ready JSON
        /// string, so no object serialization happens here.
        /// </summary>
        public async Task SaveToolSettings(string toolSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<ToolSetting, ErrorFailedDescription>(ConfigurationService.ToolSettingsUri, toolSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
