/*
 * Reads and saves the device's network configuration through the API gateway at
 * NetworkSettingsUri. Reads use the read gateway and saves use the read-write gateway. Each method
 * makes a single request and either returns or accepts the settings, or throws
 * GatewayFailedException with the status code and error description on failure.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings
{
    public class NetworkSettingsService : INetworkSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public NetworkSettingsService(IReadableApiGateway readGateway,
                                      IReadWriteApiGateway writeGateway,
                                      IConfigurationService configurationService)
        {

            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<NetworkSetting> GetNetworkSetting()
        {
            // The result is typed as the base NetworkSetting, so code sees only the base members
            // without a cast.
            var result = await ReadGateway.GetAsync<NetworkSetting, ErrorFailedDescription>(ConfigurationService.NetworkSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveNetworkSetting(NetworkSetting networkSetting)
        {
            // Accepts a NetworkSetting or a NetworkSettingStatic. PostNetworkSetting does not fit
            // this parameter, so its data can only go through the string overload.
            var result = await WriteGateway.PostAsync<NetworkSetting, ErrorFailedDescription>(ConfigurationService.NetworkSettingsUri, networkSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        public async Task SaveNetworkSetting(string networkSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<NetworkSetting, ErrorFailedDescription>(ConfigurationService.NetworkSettingsUri, networkSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
