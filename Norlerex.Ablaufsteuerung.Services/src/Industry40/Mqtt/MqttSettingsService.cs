/*
 * Reads and writes the MQTT client settings at one address, MqttSettingsUrl, which serves the GET
 * and both POSTs. Reading uses the read-only gateway. Both save overloads use the read-write
 * gateway: one takes an MqttSettings object and one takes a ready JSON string. Each method checks
 * Succeeded and turns a failed result into a GatewayFailedException with the status code and the
 * deserialized ErrorFailedDescription, so callers get either the outcome or an exception.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt
{
    public sealed class MqttSettingsService : IMqttSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public MqttSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Receives the MQTT Client setting from the server.
        /// </summary>
        public async Task<MqttSettings> GetMqttClientSettings()
        {
            // On success, the returned object comes straight from the deserialized response,
            // including its MqttStateInfo.
            var result = await ReadGateway.GetAsync<MqttSettings, ErrorFailedDescription>(ConfigurationService.MqttSettingsUrl);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Sends MQTT client settings to the server.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public async Task SaveMqttSetting(MqttSettings settings)
        {
            // Only Succeeded, StatusCode and FailureContent are read from the result, so anything
            // the server returns on success is dropped.
            var result = await WriteGateway.PostAsync<MqttSettings, ErrorFailedDescription>(ConfigurationService.MqttSettingsUrl, settings);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Sends MQTT cient settings to the server.
        /// </summary>
        /// <param name="settings">Já odesílám string (v JSON formát). Ne objekt. :)</param>
        public async Task SaveMqttSetting(string settings)
        {
            // Identical flow to the object overload. Because no MqttSettings is built, the caller
            // must make sure the string is JSON the server accepts for these settings.
            var result = await WriteGateway.PostJsonStringAsync<MqttSettings, ErrorFailedDescription>(ConfigurationService.MqttSettingsUrl, settings);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
