/*
 * Reads the device description from the configured device information address and keeps its
 * software version in a cache. GetDeviceInformation throws GatewayFailedException when the call
 * fails. GetCurrentSoftwareVersion calls it only while the cached text is null or empty, and turns
 * any exception into a fixed fallback version.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation
{
    public sealed class DeviceInformationService : IDeviceInformationService
    {
        /// <summary>
        /// This field is static, so the first version read is shared by every instance of this
        /// class. It stays unset while reads fail or return null or empty, so each such call asks
        /// the device again.
        /// </summary>
        private static string SoftwareVersion;

        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public DeviceInformationService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        public async Task<DeviceInfo> GetDeviceInformation()
        {
            ApiResult<DeviceInfo, ErrorFailedDescription> apiResult = await Gateway.GetAsync<DeviceInfo, ErrorFailedDescription>(ConfigurationService.DeviceInformationUri);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }

        public async Task<string> GetCurrentSoftwareVersion()
        {
            try
            {
                if(string.IsNullOrEmpty(SoftwareVersion))
                {
                    var deviceInfo = await GetDeviceInformation();
                    SoftwareVersion = deviceInfo.SoftwareVersion;
                }
            }
            catch
            {
                // Any exception, from the gateway or from elsewhere, returns "0.0.0" and leaves
                // the cache empty, so the next call retries.
                return "0.0.0";
            }

            return SoftwareVersion;
        }
    }
}
