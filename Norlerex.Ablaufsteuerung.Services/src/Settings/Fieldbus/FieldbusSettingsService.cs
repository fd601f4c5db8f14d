/*
 * Reads and writes the device's fieldbus settings, and reads the fieldbus status, through an API
 * gateway. Each method fetches its endpoint URI from the configuration service, issues one GET or
 * POST, and returns the typed success content. On failure it throws GatewayFailedException with
 * the status code and error description. Both classes hold only injected read-only references and
 * keep no state between calls, so calls need no particular order.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus
{
    public class FieldbusSettingsService : IFieldbusSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public FieldbusSettingsService(IReadableApiGateway readGateway,
                                      IReadWriteApiGateway writeGateway,
                                      IConfigurationService configurationService)
        {

            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<FieldbusSettings> GetFieldbusSettings()
        {
            // The URI is fetched from the configuration service on every call rather than cached.
            // The second type argument gives the type the gateway uses for the error body.
            var result = await ReadGateway.GetAsync<FieldbusSettings, ErrorFailedDescription>(ConfigurationService.FieldbusSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            // Reached only when the gateway reports failure, so callers get the status code and
            // ErrorFailedDescription instead of a null result.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveFieldbusSettings(FieldbusSettings networkSetting)
        {
            // Any FieldbusSettings instance can be passed here, including the derived protocol
            // variants. A save returns nothing, so errors reach callers only as exceptions.
            var result = await WriteGateway.PostAsync<FieldbusSettings, ErrorFailedDescription>(ConfigurationService.FieldbusSettingsUri, networkSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }


        /// <summary>
        /// Overload for callers that already hold JSON text. The string is passed to
        /// PostJsonStringAsync unchanged and is not built or checked against FieldbusSettings here.
        /// </summary>
        public async Task SaveFieldbusSettings(string networkSetting)
        {
            var result = await WriteGateway.PostJsonStringAsync<FieldbusSettings, ErrorFailedDescription>(ConfigurationService.FieldbusSettingsUri, networkSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }


    /// <summary>
    /// Queries FieldbusStatusUri with the same success-or-throw handling as the settings read.
    /// </summary>
    public class FieldbusStatusService : IFieldbusStatusService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IConfigurationService ConfigurationService;

        public FieldbusStatusService(IReadableApiGateway readGateway,
                                      IReadWriteApiGateway writeGateway,
                                      IConfigurationService configurationService)
        {

            ReadGateway = readGateway;
            ConfigurationService = configurationService;
        }

        public async Task<FieldbusStatus> GetFieldbusStatus()
        {
            var result = await ReadGateway.GetAsync<FieldbusStatus, ErrorFailedDescription>(ConfigurationService.FieldbusStatusUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
