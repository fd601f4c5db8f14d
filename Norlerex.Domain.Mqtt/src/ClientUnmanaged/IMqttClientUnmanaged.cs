using System;
using System.Threading.Tasks;
using Norlerex.Domain.Mqtt.Client;
using MQTTnet;
using MQTTnet.Client.Publishing;

namespace Norlerex.Domain.Mqtt.ClientUnmanaged
{
    /// <summary>
    /// Contract for the direct client: publishing requires an active connection and is not queued.
    /// </summary>
    public interface IMqttClientUnmanaged
    {
        /// <summary>
        /// Cleared by the disconnect handler, so it turns false on a drop without any call from the
        /// caller.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Prevents sending customer specific message when connection is established or disconnected.
        /// Can be used if i.e. the area is not set yet.
        /// </summary>
        bool PreventSendingConnectStateInformation { get; set; }

        /// <summary>
        /// Connect client to MQTT-broker/server.
        /// </summary>
        Task Connect(MqttConnectionInfo connectionInfo);

        /// <summary>
        /// Connect client to MQTT-broker/server.
        /// Set timeout to determine when the communication should time out if value is exceeded.
        /// </summary>
        Task Connect(MqttConnectionInfo connectionInfo, TimeSpan timeout);

        /// <summary>
        /// Disconnect the MQTT client gracefully.
        /// </summary>
        Task DisconnectAsync();

        /// <summary>
        /// Publish specific message to MQTT broker.
        /// </summary>
        void PublishMessage(MqttApplicationMessage message);

        event EventHandler<EventArgs> Disconnected;

        event EventHandler<EventArgs> Connected;

        /// <summary>
        /// Declared for callers, but the shown implementation never raises it.
        /// </summary>
        event EventHandler<MqttFailedEventArgs> ConnectingFailed;

        /// <summary>
        /// Subscribes to topic and registers event handler.
        /// </summary>
        Task SubscribeWithCallback(string topic, Action<MqttApplicationMessage> messageReceiveCallback);
    }
}
