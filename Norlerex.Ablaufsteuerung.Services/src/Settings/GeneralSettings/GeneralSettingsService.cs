/*
 * Fetches and stores the device's general settings through the API gateway at GeneralSettingsUri.
 * Reads use the read gateway and writes use the read-write gateway. Each method makes one request
 * and returns the typed content on success; otherwise it throws GatewayFailedException with the
 * status code and error description. No result is cached, so every call, including the language
 * lookup, reaches the gateway again.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings
{
    public sealed class GeneralSettingsService : IGeneralSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public GeneralSettingsService(IReadableApiGateway readGateway,
                                      IReadWriteApiGateway writeGateway,
                                      IConfigurationService configurationService)
        {

            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<GeneralSetting> GetGeneralSetting()
        {
            var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveGeneralSetting(GeneralSetting generalSetting)
        {
            var result = await WriteGateway.PostAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri, generalSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Posts caller-supplied JSON text unchanged via PostJsonStringAsync; the string is not
        /// parsed into a GeneralSetting here.
        /// </summary>
        public async Task SaveGeneralSetting(string generalSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri, generalSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Issues the same GET as GetGeneralSetting and returns only its SystemLanguage. Calling
        /// both methods therefore makes two requests for the same data.
        /// </summary>
        public async Task<string> GetSystemLanguage()
        {
            var result = await ReadGateway.GetAsync<GeneralSetting, ErrorFailedDescription>(ConfigurationService.GeneralSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent.SystemLanguage;
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
