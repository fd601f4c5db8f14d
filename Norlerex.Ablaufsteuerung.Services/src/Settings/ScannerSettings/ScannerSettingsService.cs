/*
 * Reads and writes the scanner settings through API gateways at the address from
 * ScannerSettingsUri. The read gateway serves the single GET, and the write gateway serves both
 * POST overloads at the same address. Each call sends its own request, and nothing is kept between
 * calls. A failed gateway result becomes a GatewayFailedException with its status code and failure
 * content, so a normal return always means the gateway reported success.
 */
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings
{
    public sealed class ScannerSettingsService : IScannerSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public ScannerSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Returns the success content unchanged; on failure, throws instead of returning null.
        /// </summary>
        public async Task<ScannerSetting> GetScannerSetting()
        {
            var result = await ReadGateway.GetAsync<ScannerSetting, ErrorFailedDescription>(ConfigurationService.ScannerSettingsUri);

            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the typed settings object and returns nothing when the post succeeds.
        /// </summary>
        public async Task SaveScannerSetting(ScannerSetting scannerSetting)
        {
            var result = await WriteGateway.PostAsync<ScannerSetting, ErrorFailedDescription>(ConfigurationService.ScannerSettingsUri, scannerSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Sends the given string through PostJsonStringAsync as is, with no parsing or checks in
        /// this method.
        /// </summary>
        public async Task SaveScannerSetting(string scannerSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<ScannerSetting, ErrorFailedDescription>(ConfigurationService.ScannerSettingsUri, scannerSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

    }
}
