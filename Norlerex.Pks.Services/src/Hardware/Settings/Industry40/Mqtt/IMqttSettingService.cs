/*
 * Declares reading and saving the MQTT client settings as one MqttSetting object.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt
{
    public interface IMqttSettingService
    {
        Task<MqttSetting> GetMqttClientSettings();
        Task SaveMqttSetting(MqttSetting settings);
    }
}
