/*
 * Announces client state on the 'connect', 'disconnect' and 'isalive' topics through an
 * IMqttClient, which with DefaultMqttClient prefixes them with area and device. DefaultMqttClient
 * uses it itself after connecting and before stopping.
 */
using System;
using System.Threading.Tasks;

using Norlerex.Domain.Models.Topics.ClientStatusInformation;
using Norlerex.Domain.Mqtt.Client;

namespace Norlerex.Domain.Mqtt.Topics.ClientStatusInformation
{
    public class ClientStatusInformationService : IClientStatusInformationService
    {
        private readonly IMqttClient MqttClient;

        public ClientStatusInformationService(IMqttClient client)
        {
            MqttClient = client;
        }

        public void SendConnectInformation()
        {
            // string.Empty is sent as the JSON text "", so the topic alone tells the event.
            MqttClient.PublishMessage("connect", string.Empty);
        }

        public void SendDisconnectInformation()
        {
            MqttClient.PublishMessage("disconnect", string.Empty);
        }

        public async Task SendDisconnectInformationAsync()
        {
            await MqttClient.PublishMessageAsync("disconnect", string.Empty);
        }

        public void SendIsAliveInformation(IsAliveContent isAliveContent)
        {
            MqttClient.PublishMessage("isalive", isAliveContent);
        }
    }
}
