/*
 * Wraps an MQTTnet managed client so a device can connect to a broker, publish JSON payloads on
 * topics prefixed with its area and device, and subscribe with per-topic callbacks. Broker
 * address, port, client id, TLS and topic prefix all come from a DefaultUrlBuilder, which
 * ChangeSettings or ChangeSettingsWithoutDisconnect must set before Connect is called. Connect
 * builds the options, starts the managed client and polls once a second until it is connected or
 * the timeout passes, and Disconnect polls the same way in reverse. Connecting and disconnecting
 * are announced on the 'connect' and 'disconnect' status topics through
 * ClientStatusInformationService unless the matching Prevent flag is set.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Authentication;
using System.Threading.Tasks;

using Norlerex.Domain.Mqtt.Client.Credentials;
using Norlerex.Domain.Mqtt.Client.Settings;
using Norlerex.Domain.Mqtt.Topics.ClientStatusInformation;

using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using MQTTnet.Server.Internal;

using Newtonsoft.Json;

namespace Norlerex.Domain.Mqtt.Client
{
    public class DefaultMqttClient : IMqttClient
    {
        /// <summary>
        /// Used when the settings give a broker port of 0, which is what MqttClientSettings holds
        /// when no port was passed to its constructor.
        /// </summary>
        private const int EncryptedPort = 8883;

        /// <summary>
        /// Source of broker settings and the topic prefix; null until one of the ChangeSettings
        /// methods runs, and replaced by them afterwards.
        /// </summary>
        private DefaultUrlBuilder DefaultUrlBuilder;
        /// <summary>
        /// Kept from the last Connect so that ChangeSettings can reconnect with the same
        /// credentials.
        /// </summary>
        private DefaultMqttClientCredentials Credentials;

        /// <summary>
        /// The same in-memory store is handed to every Connect, so the managed client works with
        /// one message store across stops and restarts of this instance.
        /// </summary>
        private IManagedMqttClientStorage Storage;

        /// <summary>
        /// Maps each subscribed topic filter to its callback; a concurrent dictionary lets the
        /// received handler enumerate it while SubscribeWithCallback adds entries.
        /// </summary>
        private readonly ConcurrentDictionary<string, Action<MqttApplicationMessage>> SubscribedCallbacks = new ConcurrentDictionary<string, Action<MqttApplicationMessage>>();

        public IManagedMqttClient MqttClient { get; set; }

        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<MqttFailedEventArgs> ConnectingFailed;

        public bool PreventSendingConnectStateInformation { get; set; }

        public bool PreventSendingDisconnectStateInformation { get; set; }

        /// <summary>
        /// These three state properties read through the managed client and give false or 0 while
        /// it is null.
        /// </summary>
        public bool IsConnected => MqttClient?.IsConnected ?? false;

        public bool IsStarted => MqttClient?.IsStarted ?? false;

        public int PendingApplicationMessagesCount => MqttClient?.PendingApplicationMessagesCount ?? 0; 

        /// <summary>
        /// Applied to every message built by the Publish methods; PublishRawMessageAsync keeps the
        /// raw message's own level, and the last-will message is always at most once.
        /// </summary>
        public MqttQualityOfServiceLevel MqttQualityOfServiceLevel { get; set; } = MqttQualityOfServiceLevel.ExactlyOnce;

        /// <summary>
        /// Handlers are attached once here, so they stay in place for every later Connect and
        /// Disconnect on this instance.
        /// </summary>
        public DefaultMqttClient()
        {
            var mqttFactory = new MqttFactory();
            MqttClient = mqttFactory.CreateManagedMqttClient();
            MqttClient.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(OnDisconnected);
            MqttClient.ConnectedHandler = new MqttClientConnectedHandlerDelegate(OnConnected);
            MqttClient.ConnectingFailedHandler = new ConnectingFailedHandlerDelegate(OnConnectingFailed);

            Storage = new ManagedMqttClientStorageInMemory();
        }

        private void OnConnected(MqttClientConnectedEventArgs obj)
        {
            Connected?.Invoke(this, obj);

            // The status goes out through the blocking PublishMessage, so this handler can block
            // for up to 2 seconds.
            if (!PreventSendingConnectStateInformation)
            {
                var clientStatusInformationService = new ClientStatusInformationService(this);
                clientStatusInformationService.SendConnectInformation();
            }

        }

        private void OnDisconnected(MqttClientDisconnectedEventArgs obj)
        {
            Disconnected?.Invoke(this, obj);
        }

        /// <summary>
        /// Wraps the failure's exception in MqttFailedEventArgs; virtual, so a subclass can react
        /// differently.
        /// </summary>
        protected virtual void OnConnectingFailed(ManagedProcessFailedEventArgs e)
        {
            ConnectingFailed?.Invoke(this, new MqttFailedEventArgs(e.Exception));
        }

        /// <summary>
        /// maximumPendingMessages caps the managed client's queue; a reconnect from ChangeSettings
        /// always passes int.MaxValue, not the value given here.
        /// </summary>
        public async Task Connect(DefaultMqttClientCredentials credentials, int maximumPendingMessages = int.MaxValue)
        {
            Credentials = credentials;

            MqttClientOptionsBuilder mqttClientOptionsBuilder = new MqttClientOptionsBuilder();

            AddGeneralOptions(credentials, mqttClientOptionsBuilder);
            AddTlsSupport(mqttClientOptionsBuilder);

            IMqttClientOptions mqttClientOptions = mqttClientOptionsBuilder.Build();

            var managedClientOptions = new ManagedMqttClientOptionsBuilder()
                .WithClientOptions(mqttClientOptions)
                .WithMaxPendingMessages(maximumPendingMessages)
                .WithStorage(Storage)
                .Build();

            // A started client is stopped first, which also sends the disconnect status unless
            // prevented, so a repeated Connect restarts with the new options.
            if (MqttClient.IsStarted)
                await Disconnect();

            await MqttClient.StartAsync(managedClientOptions);

            // If the polling ends without a connection this throws, and the managed client is left
            // started.
            await WaitForConnecting();

            if (!MqttClient.IsConnected)
                throw new TimeoutException("MQTT Client could not establish a connection in the specified time period.");
        }

        /// <summary>
        /// Sets the managed client's single received handler, so this call and
        /// SubscribeWithCallback replace each other's handler.
        /// </summary>
        public void UseApplicationMessageReceivedHandler(Action<MqttApplicationMessageReceivedEventArgs> handler)
        {
            MqttClient.UseApplicationMessageReceivedHandler(handler);
        }

        /// <summary>
        /// Polls once a second and returns at once if already connected; with the default of 60 it
        /// waits about 60 seconds at most.
        /// </summary>
        private async Task WaitForConnecting()
        {
            for (int retry = 0; (!MqttClient.IsConnected && retry < GetTimeOutIntervalInSeconds()); retry++)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Number of one-second polls used by both the connect wait and the disconnect wait;
        /// override it to change both.
        /// </summary>
        protected virtual int GetTimeOutIntervalInSeconds()
        {
            return 60;
        }

        public async Task Disconnect()
        {
            // The disconnect status is sent only when not prevented and currently connected; the 2
            // second pause gives the queued message time to leave before StopAsync.
            if (!PreventSendingDisconnectStateInformation)
                if (IsConnected)
                {
                    ClientStatusInformationService clientStatusInformationService = new ClientStatusInformationService(this);
                    await clientStatusInformationService.SendDisconnectInformationAsync();

                    await Task.Delay(TimeSpan.FromSeconds(2));
                }

            await MqttClient.StopAsync();

            await WaitForDisConnecting();

            // StopAsync has already run when this throws, so the client is stopped even though it
            // still reports a connection.
            if (MqttClient.IsConnected)
                throw new TimeoutException("MQTT Client could not disconnected in the specified time period.");

        }

        private async Task WaitForDisConnecting()
        {
            for (int retry = 0; (MqttClient.IsConnected && retry < GetTimeOutIntervalInSeconds()); retry++)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// When not connected, only the builder is swapped and the new broker takes effect at the
        /// next Connect; when connected, the client is stopped, switched and reconnected with the
        /// stored credentials.
        /// </summary>
        public async Task ChangeSettings(MqttClientSettings settings)
        {
            var urlBuilder = new DefaultUrlBuilder(settings);
            if (!IsConnected)
            {
                DefaultUrlBuilder = urlBuilder;
            }
            else
            {
                await Disconnect();
                DefaultUrlBuilder = urlBuilder;
                await Connect(Credentials, int.MaxValue);
            }
        }

        /// <summary>
        /// Topic prefixes change for later publishes right away, but broker address, port and TLS
        /// apply only at the next Connect.
        /// </summary>
        public void ChangeSettingsWithoutDisconnect(MqttClientSettings settings)
        {
            DefaultUrlBuilder = new DefaultUrlBuilder(settings);
        }

        /// <summary>
        /// Retained, so the broker keeps the last message on the topic and hands it to later
        /// subscribers. Returns without sending when not started; otherwise waits at most 2 seconds
        /// and ignores whether the publish finished in that time.
        /// </summary>
        public void PublishMessageWithRetainFlag(string topic, object messageData)
        {
            if (!IsStarted)
                return;

            MqttApplicationMessage message = new MqttApplicationMessageBuilder()
                .WithTopic(DefaultUrlBuilder.GenerateTopicWithArea(topic))
                .WithPayload(ObjectToJsonString(messageData))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel)
                .WithRetainFlag(true)
                .Build();

            MqttClient.PublishAsync(message).Wait(millisecondsTimeout: 2000);
        }

        /// <summary>
        /// Same as PublishMessageWithRetainFlag without the retain flag: skipped when not started,
        /// bounded to a 2 second wait.
        /// </summary>
        public void PublishMessage(string topic, object messageData)
        {
            if (!IsStarted)
                return;

            var message = new MqttApplicationMessageBuilder()
                .WithTopic(DefaultUrlBuilder.GenerateTopicWithArea(topic))
                .WithPayload(ObjectToJsonString(messageData))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel)
                .Build();

            MqttClient.PublishAsync(message).Wait(millisecondsTimeout: 2000);
        }

        /// <summary>
        /// Awaits the publish to completion instead of a 2 second bound, but is still skipped
        /// silently when the client is not started.
        /// </summary>
        public async Task PublishMessageAsync(string topic, object messageData)
        {
            if (!IsStarted)
                return;

            var message = new MqttApplicationMessageBuilder()
                .WithTopic(DefaultUrlBuilder.GenerateTopicWithArea(topic))
                .WithPayload(ObjectToJsonString(messageData))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel)
                .Build();

            await MqttClient.PublishAsync(message);
        }

        /// <summary>
        /// Sends the message exactly as built, without area prefix or JSON conversion; unlike the
        /// other publish methods it needs a live connection and returns null otherwise.
        /// </summary>
        public async Task<MqttClientPublishResult> PublishRawMessageAsync(MqttApplicationMessage rawMessage)
        {
            if (!IsConnected)
                return null;

            return await MqttClient.PublishAsync(rawMessage);
        }

        public async Task SubscribeWithCallback(string topic, Action<MqttApplicationMessage> messageReceiveCallback)
        {
            // Each topic keeps its own callback, which gets the messages matching that topic. The
            // handler is in place before the subscribe, so a retained message sent at once is not
            // missed.
            SubscribedCallbacks[topic] = messageReceiveCallback;
            // Each call installs a fresh handler that walks every registered filter, so a message
            // on 'a/b' reaches the callbacks for both 'a/#' and 'a/b'.
            MqttClient.UseApplicationMessageReceivedHandler(e =>
            {
                foreach (var subscribed in SubscribedCallbacks)
                    if (MqttTopicFilterComparer.IsMatch(e.ApplicationMessage.Topic, subscribed.Key))
                        subscribed.Value?.Invoke(e.ApplicationMessage);
            });
            // The filter is subscribed as given, without the area prefix that publishing adds.
            await MqttClient.SubscribeAsync(topic);
        }

        /// <summary>
        /// The last will goes to '&lt;prefix&gt;disconnect' with no payload, so an unexpected drop
        /// is announced on the same topic Disconnect uses, e.g. 'plant1/devices/d7/disconnect'.
        /// </summary>
        private void AddGeneralOptions(DefaultMqttClientCredentials credentials, MqttClientOptionsBuilder optionsBuilder)
        {
            string topic = DefaultUrlBuilder.GenerateTopicWithArea("disconnect");
            MqttApplicationMessage lastWillMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithAtMostOnceQoS()
                .Build();

            // A port of 0 means not set; settings with port 0 connect to 8883 even when TLS is
            // off.
            int port = DefaultUrlBuilder.ClientSettings.BrokerPort == 0 ? EncryptedPort : DefaultUrlBuilder.ClientSettings.BrokerPort;

            // Client id is the device id, and every connect starts a clean session, so the broker
            // keeps no subscriptions from an earlier connection.
            optionsBuilder.WithTcpServer(DefaultUrlBuilder.ClientSettings.BrokerUrl.OriginalString, port)
                .WithCredentials(credentials.Username, credentials.Password)
                .WithCleanSession(true)
                .WithWillMessage(lastWillMessage)
                .WithClientId(DefaultUrlBuilder.ClientSettings.DeviceId)
                .WithCommunicationTimeout(TimeSpan.FromSeconds(20))
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Adds TLS 1.2 only when enabled; accepting self-signed certificates relaxes both trust
        /// and chain checks, and revocation errors are ignored whenever TLS is on.
        /// </summary>
        private void AddTlsSupport(MqttClientOptionsBuilder optionsBuilder)
        {
            if (!DefaultUrlBuilder.ClientSettings.TslEnabled)
                return;

            optionsBuilder.WithTls(new MqttClientOptionsBuilderTlsParameters()
            {
                UseTls = true,
                SslProtocol = SslProtocols.Tls12,
                AllowUntrustedCertificates = DefaultUrlBuilder.ClientSettings.AcceptSelfSignedCertificates,
                IgnoreCertificateChainErrors = DefaultUrlBuilder.ClientSettings.AcceptSelfSignedCertificates,
                IgnoreCertificateRevocationErrors = true
            });
        }

        /// <summary>
        /// Uses Newtonsoft defaults; a string payload such as string.Empty becomes the
        /// two-character JSON text "".
        /// </summary>
        private static string ObjectToJsonString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
