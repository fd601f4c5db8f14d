/*
 * Fetches and stores the device's general settings, meaning the device name and system language,
 * at the configured general-settings URI. Reads use the read-only gateway and the save uses the
 * read-write gateway. Every unsuccessful response becomes a GatewayFailedException with the status
 * code and error description. GetSystemLanguage does the same full fetch as GetGeneralSetting and
 * returns only one field.
 */
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.GeneralSettings
{
    public sealed class GeneralSettingsService : IGeneralSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public GeneralSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<GeneralSetting> GetGeneralSetting()
        {
            var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);
            if (result.Succeeded)
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveGeneralSetting(GeneralSetting generalSetting)
        {
            // The whole object is posted, so the name and the language are always written
            // together.
            var result = await WriteGateway.PostAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri, generalSetting);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Each call issues its own full request for the general setting; nothing is cached between
        /// calls.
        /// </summary>
        public async Task<string> GetSystemLanguage()
        {
            var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);

            if (result.Succeeded)
                return result.SuccessContent.SystemLanguage;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
