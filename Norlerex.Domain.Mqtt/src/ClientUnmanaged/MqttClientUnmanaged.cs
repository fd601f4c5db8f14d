/*
 * Wraps one MQTTnet client for a direct connection to a broker over TLS 1.2. Connect builds the
 * options from the connection info, installs handlers that keep IsConnected current and raise the
 * events, then connects; once connected it publishes a "connect" message on the area topic unless
 * PreventSendingConnectStateInformation is set. DisconnectAsync publishes "disconnect" before
 * closing, and the will message covers the same topic when the link drops without a graceful
 * close. Each broker call goes through a protected virtual method, so subclasses can replace it.
 * All subscriptions share one receive handler that dispatches to per-topic callbacks.
 */
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Server.Internal;
using System;
using System.Collections.Concurrent;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Mqtt.Client.Settings;

namespace Norlerex.Domain.Mqtt.ClientUnmanaged
{
    public class MqttClientUnmanaged : IMqttClientUnmanaged
    {
        /// <summary>
        /// Created once in the constructor and reused by every Connect, so each Connect sets new
        /// handlers on the same client.
        /// </summary>
        private readonly MQTTnet.Client.IMqttClient Client;
        /// <summary>
        /// Only created inside CreateMqttClientSettings, so Connect must run before any connect or
        /// disconnect state message can build its topic.
        /// </summary>
        private DefaultUrlBuilder DefaultUrlBuilder;
        /// <summary>
        /// Connect reads Value right away, so the options are in practice built during each Connect
        /// from that call's info and timeout.
        /// </summary>
        protected Lazy<IMqttClientOptions> MqttClientOptions;

        /// <summary>
        /// Keyed by topic filter, so subscribing again to the same filter replaces its callback;
        /// being concurrent, it can be added to while the receive handler enumerates it.
        /// </summary>
        private readonly ConcurrentDictionary<string, Action<MqttApplicationMessage>> SubscribedCallbacks = new ConcurrentDictionary<string, Action<MqttApplicationMessage>>();

        /// <summary>
        /// The constructor to initialize the unmanaged MQTT client.
        /// </summary>
        public MqttClientUnmanaged()
        {
            var localMqttFactory = new MqttFactory();
            Client = localMqttFactory.CreateMqttClient();
        }

        /// <inheritdoc />
        public bool IsConnected { get; protected set; }

        /// <inheritdoc />
        /// <summary>
        /// Default false. Prevents sending customer specific message when connection is established or disconnected.
        /// Can be used if i.e. the area is not set yet.
        /// </summary>
        public bool PreventSendingConnectStateInformation { get; set; } = false;

        /// <inheritdoc />
        /// <summary>
        /// Connect client to MQTT-broker/server.
        /// </summary>
        /// <param name="connectionInfo"></param>
        public async Task Connect(MqttConnectionInfo connectionInfo)
        {
            // Uses a default communication timeout of 20 seconds.
            await Connect(connectionInfo, TimeSpan.FromSeconds(20));
        }

        /// <inheritdoc />
        /// <summary>
        /// Connect client to MQTT-broker/server.
        /// Set timeout to determine when the communication should time out if value is exceeded.
        /// </summary>  
        public async Task Connect(MqttConnectionInfo connectionInfo, TimeSpan timeout)
        {
            MqttClientOptions = new Lazy<IMqttClientOptions>(() => CreateMqttClientSettings(connectionInfo, timeout));
            Client.UseDisconnectedHandler(e => {
                IsConnected = false;
                OnDisconnected();
            });

            // IsConnected is set before Connected is raised, so a Connected subscriber may call
            // PublishMessage without failing the connection check.
            Client.UseConnectedHandler(async e => {
                IsConnected = true;
                OnConnected();
                await HandleConnectionStateChange("connect");
            });
            // Reading Value runs CreateMqttClientSettings, which also creates the
            // DefaultUrlBuilder that the connected handler needs to publish "connect".
            await ConnectInternal(MqttClientOptions.Value);
        }

        protected async Task HandleConnectionStateChange(string message)
        {
            if (PreventSendingConnectStateInformation)
                return;

            await PublishRoutedMessage(message, CancellationToken.None);
        }


        /// <inheritdoc />
        /// <summary>
        /// Disconnect the MQTT client gracefully.
        /// </summary>
        public async Task DisconnectAsync()
        {
            // Publishes while still connected; after a graceful disconnect the broker does not
            // send the will message, so this explicit "disconnect" takes its place.
            await HandleConnectionStateChange("disconnect");
            await DisconnectInternal();
        }

        protected virtual async Task DisconnectInternal()
        {
            await Client.DisconnectAsync();
        }

        protected virtual async Task ConnectInternal(IMqttClientOptions options)
        {
            await Client.ConnectAsync(options, CancellationToken.None);
        }

        /// <inheritdoc />
        /// <summary>
        /// Publish specific message to MQTT broker.
        /// </summary>
        public void PublishMessage(MqttApplicationMessage message)
        {
            // Fails fast when not connected; after that, any reason code other than Success also
            // throws, so the caller only returns normally on a confirmed publish.
            if (!IsConnected) throw new InvalidOperationException("Error publishing message '" + message.Topic + "'. MQTT Client is not connected.");

            var publishResult = PublishInternal(message);
            if (publishResult.ReasonCode != MqttClientPublishReasonCode.Success)
                throw new ExecutionFailedException("Error publishing message '" + message.Topic + "' to cockpit service");
        }

        protected virtual MqttClientPublishResult PublishInternal(MqttApplicationMessage message)
        {
            // Blocks the calling thread until the publish task completes; a failing publish
            // surfaces wrapped in an AggregateException.
            return Client.PublishAsync(message).Result;
        }

        public event EventHandler<EventArgs> Disconnected;

        public event EventHandler<EventArgs> Connected;

        public event EventHandler<MqttFailedEventArgs> ConnectingFailed;

        protected virtual void OnDisconnected()
        {
            Disconnected?.Invoke(this, new EventArgs());
        }

        protected virtual void OnConnected()
        {
            Connected?.Invoke(this, new EventArgs());
        }

        protected IMqttClientOptions CreateMqttClientSettings(MqttConnectionInfo connectionInfo, TimeSpan timeout)
        {
            // The settings object is only handed to DefaultUrlBuilder here, and RootTopic becomes
            // its area, which prefixes the state topics.
            var settings = new MqttClientSettings(new Uri(connectionInfo.Server, UriKind.Relative), connectionInfo.Username, connectionInfo.ClientId);
            settings.CustomArea = connectionInfo.RootTopic;
            DefaultUrlBuilder = new DefaultUrlBuilder(settings);

            // The will uses the same "disconnect" area topic as the graceful message, both QoS 0
            // with no payload, so listeners see one topic for either kind of loss.
            var topic = DefaultUrlBuilder.GenerateTopicWithArea("disconnect");
            var willMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithAtMostOnceQoS()
                .Build();

            // Certificates are fully validated; with a clean session the broker keeps no session
            // state, so subscriptions do not survive a new connection.
            return new MqttClientOptionsBuilder()
                .WithClientId(connectionInfo.ClientId)
                .WithTcpServer(connectionInfo.Server, connectionInfo.Port)
                .WithCredentials(connectionInfo.Username, connectionInfo.Password)
                .WithTls(new MqttClientOptionsBuilderTlsParameters
                {
                    UseTls = true,
                    SslProtocol = SslProtocols.Tls12,
                    AllowUntrustedCertificates = false,
                    IgnoreCertificateChainErrors = false,
                    IgnoreCertificateRevocationErrors = false
                })
                .WithCleanSession(true)
                .WithCommunicationTimeout(timeout)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(30))
                .WithWillMessage(willMessage)
                .Build();

        }

        private async Task PublishRoutedMessage(string message, CancellationToken cancellationToken)
        {
            var topic = DefaultUrlBuilder.GenerateTopicWithArea(message);

            var connectMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithAtMostOnceQoS()
                .Build();

            await PublishRoutedMessageInternal(cancellationToken, connectMessage);
        }

        protected virtual async Task<MqttClientPublishResult> PublishRoutedMessageInternal(CancellationToken cancellationToken, MqttApplicationMessage connectMessage)
        {
            return await Client.PublishAsync(connectMessage, cancellationToken);
        }

        /// <summary>
        /// Subscribes to topic and registers event handler.
        /// </summary>
        public async Task SubscribeWithCallback(string topic, Action<MqttApplicationMessage> messageReceiveCallback)
        {
            // Each topic keeps its own callback, which gets the messages matching that topic. The
            // handler is in place before the subscribe, so a retained message sent at once is not
            // missed.
            SubscribedCallbacks[topic] = messageReceiveCallback;
            // Each call installs a handler that checks the message topic against every stored
            // filter, so a message matching two filters, e.g. an exact topic and a wildcard, runs
            // both callbacks.
            Client.UseApplicationMessageReceivedHandler(e =>
            {
                foreach (var subscribed in SubscribedCallbacks)
                    if (MqttTopicFilterComparer.IsMatch(e.ApplicationMessage.Topic, subscribed.Key))
                        subscribed.Value?.Invoke(e.ApplicationMessage);
            });
            await Client.SubscribeAsync(topic);
        }
    }
}
