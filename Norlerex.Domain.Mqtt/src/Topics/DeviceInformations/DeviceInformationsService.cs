/*
 * Publishes device system data and the full system message list as retained messages, so a
 * subscriber that joins later still gets the latest of each from the broker.
 */
using Norlerex.Domain.Models.Topics.DeviceInformations;
using Norlerex.Domain.Mqtt.Client;

namespace Norlerex.Domain.Mqtt.Topics.DeviceInformations
{
    public class DeviceInformationsService : IDeviceInformationsService
    {
        private readonly IMqttClient MqttClient;

        public DeviceInformationsService(IMqttClient client)
        {
            MqttClient = client;
        }

        public void SendSystemData(SystemData data)
        {
            MqttClient.PublishMessageWithRetainFlag("devicesystemdata", data);
        }

        public void SendAllSystemMessages(AllSystemMessages systemMessages)
        {
            MqttClient.PublishMessageWithRetainFlag("allsystemmessages", systemMessages);
        }
    }
}
