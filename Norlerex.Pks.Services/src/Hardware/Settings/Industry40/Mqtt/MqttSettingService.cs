/*
 * Loads and saves the MQTT client settings at the configured MQTT settings URL. Reads go through
 * the read-only gateway and the save through the read-write gateway. Failed responses are raised
 * as GatewayFailedException with the status code and error description. Callers therefore get
 * either the setting or an exception, never a failure result to inspect.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt
{
    public sealed class MqttSettingService : IMqttSettingService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;
       

        public MqttSettingService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }
        

        public async Task<MqttSetting> GetMqttClientSettings()
        {
            var result = await ReadGateway.GetAsync<MqttSetting, ErrorFailedDescription>(ConfigurationService.MqttSettingsUrl);
            if (result.Succeeded) 
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveMqttSetting(MqttSetting settings)
        {
            // The settings object is posted as given; there is no comparison against the stored
            // settings before sending.
            var result = await WriteGateway.PostAsync<MqttSetting, ErrorFailedDescription>(ConfigurationService.MqttSettingsUrl, settings);
            if (!result.Succeeded) 
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        }
    }
}
