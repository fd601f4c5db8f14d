/*
 * Reads and writes screwing-related settings through API gateways, all at
 * ScrewingRelatedSettingsUri. GetScrewingRelatedSetting sends a GET through the read-only gateway.
 * The two SaveScrewingRelatedSetting overloads post either a typed object or a ready string
 * through the read-write gateway to the same address. No state is kept apart from the three
 * injected dependencies, so the calls may come in any order. A result that does not succeed
 * becomes a GatewayFailedException with the status code and failure content.
 */
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated
{
    public class ScrewdrivingRelatedSettingsService : IScrewdrivingReleatedSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public ScrewdrivingRelatedSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Hands back the deserialized success content; any failed result throws.
        /// </summary>
        public async Task<ScrewingRelatedSetting> GetScrewingRelatedSetting()
        {
            var result = await ReadGateway.GetAsync<ScrewingRelatedSetting, ErrorFailedDescription>(ConfigurationService.ScrewingRelatedSettingsUri);

            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the typed object; success returns nothing and failure throws.
        /// </summary>
        public async Task SaveScrewingRelatedSetting(ScrewingRelatedSetting screwingRelatedSetting)
        {
            var result = await WriteGateway.PostAsync<ScrewingRelatedSetting, ErrorFailedDescription>(ConfigurationService.ScrewingRelatedSettingsUri, screwingRelatedSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// The string goes unchanged to PostJsonStringAsync, and this method adds no validation.
        /// </summary>
        public async Task SaveScrewingRelatedSetting(string screwingRelatedSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<ScrewingRelatedSetting, ErrorFailedDescription>(ConfigurationService.ScrewingRelatedSettingsUri, screwingRelatedSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

    }
}
