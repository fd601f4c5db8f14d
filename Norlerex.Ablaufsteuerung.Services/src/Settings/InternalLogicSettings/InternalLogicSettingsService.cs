/*
 * Loads and saves the internal logic settings, meaning activation, sequence choice, count and
 * acknowledge mode, through the API gateway at InternalLogicSettingsUri. A save either posts a
 * typed InternalLogicSettingsModel or passes a JSON string through unchanged. Each call makes one
 * request and turns a failed result into GatewayFailedException carrying the status code and error
 * description.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings
{
    public sealed class InternalLogicSettingsService : IInternalLogicSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public InternalLogicSettingsService(IReadableApiGateway readGateway,
                                      IReadWriteApiGateway writeGateway,
                                      IConfigurationService configurationService)
        {

            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<InternalLogicSettingsModel> GetInternalLogicSetting()
        {
            // The URI comes from the configuration service on each call. A successful read returns
            // the model as delivered by the gateway.
            var result = await ReadGateway.GetAsync<InternalLogicSettingsModel, ErrorFailedDescription>(ConfigurationService.InternalLogicSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveInternalLogicSetting(InternalLogicSettingsModel internalLogicSettings)
        {
            var result = await WriteGateway.PostAsync<InternalLogicSettingsModel, ErrorFailedDescription>(ConfigurationService.InternalLogicSettingsUri, internalLogicSettings);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// The string overload sends the text as it stands, so the JSON names must already match
        /// the model's JsonProperty names. The typed overload does not check this.
        /// </summary>
        public async Task SaveInternalLogicSetting(string internalLogicSettings)
        {
            var result = await WriteGateway.PostJsonStringAsync<InternalLogicSettingsModel, ErrorFailedDescription>(ConfigurationService.InternalLogicSettingsUri, internalLogicSettings);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
