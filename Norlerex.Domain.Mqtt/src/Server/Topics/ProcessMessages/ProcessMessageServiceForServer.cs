/*
 * Publishes screwdriving results directly from an in-process MQTT server as JSON with exactly-once
 * QoS. Results with an id go to the area-and-device topic built by DefaultUrlBuilder, so area
 * 'plant1' and device 'd7' give 'plant1/devices/d7/screwdrivingresults_ack'. Plain results go to
 * '<serial>/Tightening/Result' with no area. All calls share one builder, whose settings are
 * rewritten under a lock each time.
 */
using System;
using System.Threading.Tasks;

using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;

using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;

using Newtonsoft.Json;

namespace Norlerex.Domain.Mqtt.Server.Topics.ProcessMessages
{
    public class ProcessMessageServiceForServer : IProcessMessagesServiceForServer
    {
        private readonly IMqttServer Server;
        private readonly Client.DefaultUrlBuilder DefaultUrlBuilder;

        public ProcessMessageServiceForServer(IMqttServer server)
        {
            Server = server;
            // The builder is created only to reuse its topic layout; area and device are
            // overwritten before each use, under a lock, as calls share this state.
            DefaultUrlBuilder = new Client.DefaultUrlBuilder(new Client.Settings.MqttClientSettings(new Uri("127.0.0.1", UriKind.RelativeOrAbsolute), string.Empty, string.Empty));
        }

        /// <summary>
        /// Writes the area into the caller's result object before serializing, so the payload
        /// carries the same area as the topic, and the object stays changed afterwards.
        /// </summary>
        public async Task SendAsync(FinalResultWithId finalResultWithId, string customerArea, string deviceId)
        {
            finalResultWithId.Area = customerArea;

            MqttApplicationMessage message = CreateMqttApplicationMessage(finalResultWithId, customerArea, deviceId, "screwdrivingresults_ack");

            await Server.PublishAsync(message);
        }

        /// <summary>
        /// With serial 'S123' the topic becomes 'S123/Tightening/Result'.
        /// </summary>
        public async Task SendAsync(FinalResult finalResult, string deviceSerialNumber)
        {
            MqttApplicationMessage message = CreateMqttApplicationMessage(finalResult, deviceSerialNumber, "Tightening/Result");

            await Server.PublishAsync(message);
        }

        private static MqttApplicationMessage CreateMqttApplicationMessage(FinalResult finalResult, string deviceSerialNumber, string topic)
        {
            return new MqttApplicationMessageBuilder()
                .WithTopic(deviceSerialNumber + "/" + topic)
                .WithPayload(JsonConvert.SerializeObject(finalResult))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.ExactlyOnce)
                .Build();
        }

        private MqttApplicationMessage CreateMqttApplicationMessage(FinalResultWithId finalResultWithId, string customerArea, string deviceId, string topic)
        {
            string topicWithArea;
            // Setting area and device and building the topic must happen as one step; otherwise a
            // concurrent call could change the device in between and the result would go out under
            // another device's topic.
            lock (DefaultUrlBuilder)
            {
                DefaultUrlBuilder.ClientSettings.CustomArea = customerArea;
                DefaultUrlBuilder.ClientSettings.DeviceId = deviceId;
                topicWithArea = DefaultUrlBuilder.GenerateTopicWithArea(topic);
            }
            return new MqttApplicationMessageBuilder()
                .WithTopic(topicWithArea)
                .WithPayload(JsonConvert.SerializeObject(finalResultWithId))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.ExactlyOnce)
                .Build();
        }
    }
}
