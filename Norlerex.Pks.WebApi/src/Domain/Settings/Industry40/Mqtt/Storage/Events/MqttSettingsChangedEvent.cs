/*
 * Carries the just-saved MqttSettingDb, which MqttSettingServiceDb publishes after each settings
 * update.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Events
{
    public sealed class MqttSettingsChangedEvent
    {
        public MqttSettingsChangedEvent(MqttSettingDb changedItem)
        {
            ChangedItem = changedItem;
        }

        public MqttSettingDb ChangedItem { get; }
    }
}
