/*
 * Declares get and save of an MqttSettingDb object, without any key.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services
{
    public interface IMqttSettingServiceDb
    {
        MqttSettingDb GetMqttSetting();
        void SaveMqttSetting(MqttSettingDb mqttSettingDb);
    }
}
