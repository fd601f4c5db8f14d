/*
 * Reads and saves the device network configuration at the configured network settings URI. The
 * response is read as NetworkSettingStatic, which carries the static address fields, and is
 * returned as its base type NetworkSetting. Callers that need the address, subnet or gateway cast
 * the result. Failures on either path become GatewayFailedException with the status code and error
 * description.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Newtonsoft.Json;

namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings
{
    public class NetworkSettingsService : INetworkSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public NetworkSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<NetworkSetting> GetNetworkSetting()
        {
            // The object returned on success is a NetworkSettingStatic, so callers can cast the
            // NetworkSetting result back to it.
            var result = await ReadGateway.GetAsync<NetworkSettingStatic, ErrorFailedDescription>(ConfigurationService.NetworkSettingsUri);
            if (result.Succeeded)
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveNetworkSetting(NetworkSetting networkSetting)
        {
            // The save uses the same URI as the read and throws on any unsuccessful result.
            var result = await WriteGateway.PostAsync<NetworkSettingStatic, ErrorFailedDescription>(ConfigurationService.NetworkSettingsUri, networkSetting);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
