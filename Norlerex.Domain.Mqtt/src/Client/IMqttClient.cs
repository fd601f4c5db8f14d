using System;
using System.Threading.Tasks;
using Norlerex.Domain.Mqtt.Client.Credentials;
using Norlerex.Domain.Mqtt.Client.Settings;
using MQTTnet;
using MQTTnet.Client.Publishing;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;

namespace Norlerex.Domain.Mqtt.Client
{
    /// <summary>
    /// Contract for the managed client, which queues messages while disconnected.
    /// </summary>
    public interface IMqttClient
    {
        /// <summary>
        /// Settable so that a different managed client instance can be supplied.
        /// </summary>
        IManagedMqttClient MqttClient { get; set; }

        bool IsConnected { get; }

        bool IsStarted { get; }

        /// <summary>
        /// Number of messages queued but not yet delivered; limited by the maximumPendingMessages
        /// argument of Connect.
        /// </summary>
        int PendingApplicationMessagesCount { get; } 

        /// <summary>
        /// Default true. Prevents sending customer specific message when connection is established or disconnected.
        /// Can be used if i.e. the area is not set yet.
        /// </summary>
        bool PreventSendingConnectStateInformation { get; set; }

        /// <summary>
        /// Separate switch so the disconnect notice can be suppressed while the connect notice is
        /// still sent.
        /// </summary>
        bool PreventSendingDisconnectStateInformation { get; set; }

        /// <summary>
        /// Set the quality-of-service when sending MQTT messages at Send. Default is MqttQualityOfServiceLevel::AtLeastOnce
        /// </summary>
        MqttQualityOfServiceLevel MqttQualityOfServiceLevel { get; set; }

        event EventHandler<EventArgs> Disconnected;

        event EventHandler<EventArgs> Connected;

        event EventHandler<MqttFailedEventArgs> ConnectingFailed;

        /// <summary>
        /// Connects client to broker.
        /// </summary>
        Task Connect(DefaultMqttClientCredentials credentials, int maximumPendingMessages = int.MaxValue);

        /// <summary>
        /// Register an action / method on system to be run when client received message with registered topic.
        /// Since Mqtt v3.1. does not support topic hierarchy on server side multiple topic subscribing not supported.
        /// </summary>
        /// <param name="handler"></param>
        void UseApplicationMessageReceivedHandler(Action<MqttApplicationMessageReceivedEventArgs> handler);

        /// <summary>
        /// Disconnect the MQTT client gracefully.
        /// </summary>
        Task Disconnect();

        /// <summary>
        /// Change settings and reconnect. Call in UI needs to be wrapped in Task.Run() for timeout issues.
        /// </summary>
        Task ChangeSettings(MqttClientSettings settings);

        /// <summary>
        /// Change settings without reconnect.
        /// </summary>
        void ChangeSettingsWithoutDisconnect(MqttClientSettings settings);

        /// <summary>
        /// Publish the message with 'retain' flag.
        /// Retained messages are sent to new subscribers. Usage: Connect information.
        /// Registers broker to connect to i.e. mqtt explorer.
        /// </summary>
        void PublishMessageWithRetainFlag(string topic, object messageData);

        /// <summary>
        /// Publish the message without 'retain' flag.
        /// </summary>
        void PublishMessage(string topic, object messageData);

        /// <summary>
        /// Publishes the message without 'retain' flag asynchronous.
        /// </summary>
        Task PublishMessageAsync(string topic, object messageData);

        /// <summary>
        /// Published a raw message without customer prefix e.g.
        /// Raw message with 'retain' flag.
        /// </summary>
        Task<MqttClientPublishResult> PublishRawMessageAsync(MqttApplicationMessage rawMessage);

        /// <summary>
        /// Subscribes to topic and registers event handler.
        /// </summary>
        Task SubscribeWithCallback(string topic, Action<MqttApplicationMessage> messageReceiveCallback);
    }
}
