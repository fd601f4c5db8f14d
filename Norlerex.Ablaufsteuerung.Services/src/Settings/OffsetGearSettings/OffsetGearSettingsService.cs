/*
 * Reads and writes the offset gear settings through API gateways, all at the one address that
 * IConfigurationService.OffsetGearSettingsUri gives. Reads go through the read-only gateway and
 * both save overloads go through the read-write gateway, so the same address is used for GET and
 * POST. Each call makes a fresh request, and nothing is cached between calls. Any result that does
 * not succeed is turned into a GatewayFailedException carrying the status code and failure
 * content, so callers only ever see a settings object or an exception.
 */
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.OffsetGearSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.OffsetGearSettings
{
    public sealed class OffsetGearSettingsService : IOffsetGearSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public OffsetGearSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Returns the deserialized success content as it is, or throws if the gateway reports
        /// failure.
        /// </summary>
        public async Task<OffsetGearSetting> GetOffsetGearSettings()
        {
            var result = await ReadGateway.GetAsync<OffsetGearSetting, ErrorFailedDescription>(ConfigurationService.OffsetGearSettingsUri);

            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the typed object; nothing comes back on success.
        /// </summary>
        public async Task SaveOffsetGearSettings(OffsetGearSetting offsetGearSetting)
        {
            var result = await WriteGateway.PostAsync<OffsetGearSetting, ErrorFailedDescription>(ConfigurationService.OffsetGearSettingsUri, offsetGearSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Passes the caller's string to PostJsonStringAsync without building or checking it here.
        /// </summary>
        public async Task SaveOffsetGearSettings(string offsetGearSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<OffsetGearSetting, ErrorFailedDescription>(ConfigurationService.OffsetGearSettingsUri, offsetGearSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

    }
}
