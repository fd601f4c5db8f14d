/*
 * Publishes a device's statistics, settings and system messages through an IMqttClient, each model
 * type on its own fixed topic. Every type has a blocking Send and an awaitable SendAsync that use
 * the same topic. With DefaultMqttClient the topic gets the area and device prefix, e.g.
 * 'plant1/devices/d7/temperaturesettings', and nothing is sent while that client is not started.
 */
using System;
using System.Threading.Tasks;

using Norlerex.Domain.Models.Topics.GetMessages.Maintenance;
using Norlerex.Domain.Models.Topics.GetMessages.Performance;
using Norlerex.Domain.Models.Topics.GetMessages.SystemMessages;
using Norlerex.Domain.Models.Topics.GetMessages.Temperature;
using Norlerex.Domain.Mqtt.Client;

namespace Norlerex.Domain.Mqtt.Topics.GetMessages
{
    public class GetMessagesService : IGetMessagesService
    {
        private readonly IMqttClient MqttClient;

        public GetMessagesService(IMqttClient client)
        {
            MqttClient = client;
        }

        /// <summary>
        /// The blocking overloads go through PublishMessage, which in DefaultMqttClient waits at
        /// most 2 seconds and does not report whether the publish finished.
        /// </summary>
        public void Send(SystemMessage message)
        {
            // 'systemmessages' is also the topic of ProcessMessageService.Send(SystemMessage),
            // although that method takes a SystemMessage from a different namespace.
            MqttClient.PublishMessage("systemmessages", message);
        }

        public void Send(MaintenanceStatistics message)
        {
            MqttClient.PublishMessage("maintenancestatistics", message);
        }

        public void Send(MaintenanceSystemData message)
        {
            MqttClient.PublishMessage("maintenancesystemdata", message);
        }

        public void Send(PerformanceSystemData message)
        {
            MqttClient.PublishMessage("performancesystemdata", message);
        }

        public void Send(TemperatureSystemData message)
        {
            MqttClient.PublishMessage("temperaturesystemdata", message);
        }

        public void Send(MaintenanceSettings message)
        {
            MqttClient.PublishMessage("maintenancesettings", message);
        }

        public void Send(TemperatureSettings message)
        {
            MqttClient.PublishMessage("temperaturesettings", message);
        }

        /// <summary>
        /// The awaitable overloads complete only when PublishMessageAsync does, so the caller can
        /// wait for the publish and sees any exception it throws.
        /// </summary>
        public async Task SendAsync(SystemMessage message)
        {
            await MqttClient.PublishMessageAsync("systemmessages", message);
        }

        public async Task SendAsync(MaintenanceStatistics message)
        {
            await MqttClient.PublishMessageAsync("maintenancestatistics", message);
        }

        public async Task SendAsync(MaintenanceSystemData message)
        {
            await MqttClient.PublishMessageAsync("maintenancesystemdata", message);
        }

        public async Task SendAsync(PerformanceSystemData message)
        {
            await MqttClient.PublishMessageAsync("performancesystemdata", message);
        }

        public async Task SendAsync(TemperatureSystemData message)
        {
            await MqttClient.PublishMessageAsync("temperaturesystemdata", message);
        }

        public async Task SendAsync(MaintenanceSettings message)
        {
            await MqttClient.PublishMessageAsync("maintenancesettings", message);
        }

        public async Task SendAsync(TemperatureSettings message)
        {
            await MqttClient.PublishMessageAsync("temperaturesettings", message);
        }
    }
}
