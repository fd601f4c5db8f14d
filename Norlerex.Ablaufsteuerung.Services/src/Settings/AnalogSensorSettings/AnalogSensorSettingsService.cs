/*
 * Reads and writes the analog sensor settings over HTTP-style gateways, all at the one URI that
 * the configuration service supplies. Reads use the read gateway and both save overloads use the
 * write gateway. Each method checks only the result's Succeeded flag and turns any failure into a
 * GatewayFailedException carrying the status code and the failure content.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.AnalogSensorSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.AnalogSensorSettings
{
    public sealed class AnalogSensorSettingsService : IAnalogSensorSettingsService
    {

        #region Fields

        /// <summary>
        /// The three fields are set once in the constructor and never reassigned, so the URI is
        /// read from the configuration service on every call.
        /// </summary>
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;
     
        #endregion Fields

        #region Constructors

        public AnalogSensorSettingsService(
            IReadableApiGateway readGateway,
            IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        #endregion Constructors

        public async Task<AnalogSensorSetting> GetAnalogSensorSettings()
        {
            // The type arguments pick the success body type and the error body type that the
            // gateway decodes into.
            var result = await ReadGateway
                .GetAsync<AnalogSensorSetting, ErrorFailedDescription>(ConfigurationService.AnalogSensorSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            // Reached only when Succeeded is false, so callers never get a null result for a
            // failed read.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the typed object; any response body is ignored and only the success flag is
        /// checked.
        /// </summary>
        public async Task SaveAnalogSensorSettings(AnalogSensorSetting analogSensorSetting)
        {
            var result = await WriteGateway
                .PostAsync<AnalogSensorSetting, ErrorFailedDescription>(
                        ConfigurationService.AnalogSensorSettingsUri,
                        analogSensorSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// This overload passes the caller's JSON string to the gateway without parsing or checking
        /// it here, so a malformed string shows up only as a failed result and the exception below.
        /// </summary>
        public async Task SaveAnalogSensorSettings(string analogSensorSetting)
        {
            var result = await WriteGateway
                .PostJsonStringAsync<AnalogSensorSetting, ErrorFailedDescription>(
                        ConfigurationService.AnalogSensorSettingsUri,
                        analogSensorSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
