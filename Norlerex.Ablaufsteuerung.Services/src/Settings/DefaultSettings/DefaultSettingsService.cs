/*
 * Asks the server to restore default settings, either as a whole with options from DefaultSetting
 * or for one SettingsGroup. The full reset gets a ten-minute timeout. The group reset sends no
 * body, because the group is encoded in the URI that the configuration service builds. Either call
 * throws GatewayFailedException when the result does not succeed.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings
{
    public class DefaultSettingsService : IDefaultSettingsService
    {
        #region Fields

        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// Only RestoreDefaultSettings passes this timeout; the group reset uses the overload
        /// without one and so gets whatever the gateway applies by default.
        /// </summary>
        public readonly TimeSpan TimeOutForFactoryReset = TimeSpan.FromMinutes(10);

        #endregion Fields

        #region Constructors

        public DefaultSettingsService(
            IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        #endregion Constructors

        public async Task RestoreDefaultSettings(DefaultSetting defaultSetting)
        {
            // The response type is String, but the content is never read; only Succeeded matters.
            var result = await WriteGateway
                .PostAsync<String, ErrorFailedDescription>(
                        ConfigurationService.DefaultSettingsUri,
                        defaultSetting,
                        TimeOutForFactoryReset);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

        }

        public async Task RestoreDefaultSettingsForGroup(SettingsGroup settingsGroupToReset)
        {
            // Null is posted as the body because the group to reset is already part of the URI.
            var result = await WriteGateway
                .PostAsync<String, ErrorFailedDescription>(
                        ConfigurationService.DefaultSettingsGroupUri(settingsGroupToReset),
                        null);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }


    }
}
