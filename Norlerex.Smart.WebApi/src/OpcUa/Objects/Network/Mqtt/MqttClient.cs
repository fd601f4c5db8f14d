using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions.Configuration;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.EventData;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.Model;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using MQTTnet.Server;
using System.Security.Authentication;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt
{
    /// <summary>
    /// Wraps one managed MQTT client for the OPC layer. Configure must run before publishing,
    /// subscribing or starting; each of those calls throws MissingConfigurationException otherwise.
    /// Stop and Unsubscribe do not check this.
    /// </summary>
    public class MqttClient : IDisposable, IOpcArrayItem
    {
        public int Id { get; private set; }
        private ManagedMqttClientOptions? Options;
        private IManagedMqttClient ManagedMqttClient;
        private IManagedMqttClientStorage Storage;
        private string BrokerUrl;
        private int BrokerPort;
        private string Username;
        private string Password;
        private bool AcceptSelfSignedCertificates;
        private bool EnableSsl;

        private bool IsConfigured;
        private int ConnectionTimeoutInMilliseconds { get; set; }
        private bool Disposed;

        public event EventHandler<EventArgs>? MqttClientConnected;
        public event EventHandler<EventArgs>? MqttClientDisconnected;
        public event EventHandler<MqttConnectingFailedEventArgs>? MqttConnectingFailed;
        public event EventHandler<MqttMessageReceivedEventArgs>? MqttMessageReceived;

        /// <summary>
        /// These status values fall back to false or 0 while no managed client is set.
        /// </summary>
        [OpcAutoUpdate] public bool IsConnected => ManagedMqttClient?.IsConnected ?? false;
        [OpcAutoUpdate] public bool IsStarted => ManagedMqttClient?.IsStarted ?? false;
        [OpcAutoUpdate] public int PendingApplicationMessagesCount => ManagedMqttClient?.PendingApplicationMessagesCount ?? 0;

        #region Methods

        #region Ctors and configurations

        public MqttClient(IManagedMqttClient mqttClient, int mqttClientId)
        {
            SetIdAndManagedClient(mqttClient, mqttClientId);
        }

        /// <summary>
        /// Leaves ManagedMqttClient null, so Configure would throw before any client is supplied.
        /// </summary>
        public MqttClient()
        {
            // Only 'empty' ctor for OPC type construction.
        }

        /// <summary>
        /// Provided for hand constructing with options for optimal performance & control performance
        /// </summary>
        /// <param name="brokerUrl"></param>
        /// <param name="brokerPort"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="acceptSelfSignedCertificates"></param>
        /// <param name="enableSsl"></param>
        /// <param name="connectionTimeoutInMilliseconds"></param>
        /// <param name="mqttClient"></param>
        /// <param name="mqttClientId"></param>
        public MqttClient(string brokerUrl, int brokerPort, string username, string password,
            bool acceptSelfSignedCertificates, bool enableSsl,
            int connectionTimeoutInMilliseconds, IManagedMqttClient mqttClient, int mqttClientId)
        {
            SetIdAndManagedClient(mqttClient, mqttClientId);
            Configure(brokerUrl, brokerPort, username, password, acceptSelfSignedCertificates,
                enableSsl, connectionTimeoutInMilliseconds);
        }

        private void SetIdAndManagedClient(IManagedMqttClient mqttClient, int mqttClientId)
        {
            Id = mqttClientId;
            ManagedMqttClient = mqttClient;
        }

        /// <summary>
        /// This method <b>has to</b> be called before any other method of this class, excluding ctor.
        /// <para/>
        /// The configured values will be populated to the returned configured instance to
        /// provide with an usable mqttClient instance. All other parameterize methods
        /// ('Start', 'Publish', etc.) are using this configuration as well. Therefore,
        /// it is not necessary to provide e.g. ip-address or the port for the broker
        /// using those methods. However, every call has to start with a call to this method.
        /// </summary>
        /// <param name="brokerUrl">The url of the broker. E.g.: "127.0.0.1" for a local installation.</param>
        /// <param name="brokerPort">The port of the broker.</param>
        /// <param name="username">The username configured for the broker.</param>
        /// <param name="password">The password configured for the broker.</param>
        /// <param name="acceptSelfSignedCertificates">Accepts self-signed certificates. If false, will throw error.</param>
        /// <param name="enableSsl">Enables SSL. Broker also needs to be accepting TLS/SSL connections on its port.</param>
        /// <param name="connectionTimeoutInMilliseconds">The connection timeout in milliseconds. The default value specifies how long it takes for the connection to time out if the broker is not reachable.</param>
        public void Configure(string brokerUrl, int brokerPort, string username, string password,
            bool acceptSelfSignedCertificates, bool enableSsl, int connectionTimeoutInMilliseconds)
        {
            BrokerUrl = brokerUrl;
            BrokerPort = brokerPort;
            Username = username;
            Password = password;
            AcceptSelfSignedCertificates = acceptSelfSignedCertificates;
            EnableSsl = enableSsl;
            ConnectionTimeoutInMilliseconds = connectionTimeoutInMilliseconds;

            // Handlers are attached and Storage is created before IsConfigured is set. Start
            // passes Storage to the managed options, so Configure must run before any Start.
            SetManagedMqttClientRelatedThings();
            IsConfigured = true;
        }


        /// <summary>
        /// This method configures the ManagedMqttClient instance and shall be executed in the configure method.
        /// Different preparations of the ManagedMqttClient are beeing placed here.
        /// </summary>
        private void SetManagedMqttClientRelatedThings()
        {
            ManagedMqttClient.DisconnectedHandler = new MQTTnet.Client.Disconnecting.MqttClientDisconnectedHandlerDelegate(OnDisconnected);
            ManagedMqttClient.ConnectedHandler = new MQTTnet.Client.Connecting.MqttClientConnectedHandlerDelegate(OnConnected);
            ManagedMqttClient.ConnectingFailedHandler = new ConnectingFailedHandlerDelegate(OnConnectingFailed);
            ManagedMqttClient.ApplicationMessageReceivedHandler =
                new MQTTnet.Client.Receiving.MqttApplicationMessageReceivedHandlerDelegate(
                    OnApplicationMessageReceived);

            // Calling Configure again replaces the storage, so a later Start uses the new
            // instance.
            Storage = new Norlerex.Domain.Mqtt.Client.ManagedMqttClientStorageInMemory();
        }
        
        private void OnConnected(MQTTnet.Client.Connecting.MqttClientConnectedEventArgs obj)
        {
            // The original MQTTnet event args are forwarded unchanged as the sender payload.
            MqttClientConnected?.Invoke(this, obj);
        }

        private void OnDisconnected(MQTTnet.Client.Disconnecting.MqttClientDisconnectedEventArgs obj)
        {
            MqttClientDisconnected?.Invoke(this, obj);
        }

        private void OnConnectingFailed(ManagedProcessFailedEventArgs e)
        {
            // Only the exception text is carried, since the event args store it as a string.
            MqttConnectingFailed?.Invoke(this, new MqttConnectingFailedEventArgs(e.Exception));
        }

        private void OnApplicationMessageReceived(MQTTnet.MqttApplicationMessageReceivedEventArgs message)
        {
            MqttMessageReceived?.Invoke(this, new MqttMessageReceivedEventArgs(message));
        }

        #endregion

        public async Task PublishString(string topic, string messageData,
           MqttQualityOfServiceLevel qualityOfServiceLevel, bool withRetainFlag) 
        {
           await PublishMessage(topic, messageData, qualityOfServiceLevel, withRetainFlag);
        }
        
        public async Task PublishByteArray(string topic, byte[] messageData,
            MqttQualityOfServiceLevel qualityOfServiceLevel, bool withRetainFlag)
        {
            await PublishMessage(topic, messageData, qualityOfServiceLevel, withRetainFlag);
        }

        private async Task PublishMessage(string topic, object messageData,
           MqttQualityOfServiceLevel qualityOfServiceLevel, bool withRetainFlag)
        {
            CheckIfConfigured();

            MQTTnet.MqttApplicationMessage message = new MQTTnet.MqttApplicationMessageBuilder()
               .WithTopic(topic)
               .WithPayload(messageData as byte[] ?? System.Text.Encoding.UTF8.GetBytes(messageData as string ?? string.Empty))
               .WithQualityOfServiceLevel(qualityOfServiceLevel)
               .WithRetainFlag(withRetainFlag).Build();

            await ManagedMqttClient.PublishAsync(new ManagedMqttApplicationMessageBuilder().
                WithApplicationMessage(message).Build());
        }


        /// <summary>
        /// Fills the shared builder in place. The TLS step runs last, so it only adds to the
        /// options set above it.
        /// </summary>
        private void SetClientOptions(string clientId, bool cleanSession, MQTTnet.Formatter.MqttProtocolVersion protocolVersion,
            int keepAlivePeriodInSeconds, string willMessage, string willTopic,
            MqttQualityOfServiceLevel willQualityOfService, int? willDelayIntervalInSeconds,
            SslProtocols sslProtocol, bool ignoreCertificateChainErrors,
            bool ignoreCertificateRevocationErrors, MQTTnet.Client.Options.MqttClientOptionsBuilder optionsBuilder)
        {
            optionsBuilder
                .WithClientId(clientId)
                .WithCleanSession(cleanSession)
                .WithCredentials(Username, Password)
                .WithProtocolVersion(protocolVersion)
                .WithCommunicationTimeout(TimeSpan.FromMilliseconds(ConnectionTimeoutInMilliseconds))
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriodInSeconds))
                .WithTcpServer(BrokerUrl, BrokerPort);

            // Will message
            if (!string.IsNullOrEmpty(willMessage) && !string.IsNullOrEmpty(willTopic))
            {
               var  message = new MQTTnet.MqttApplicationMessageBuilder()
                    .WithTopic(willTopic)
                    .WithQualityOfServiceLevel(willQualityOfService)
                    .WithPayload(willMessage)
                    .Build();

                optionsBuilder.WithWillMessage(message)
                    .WithWillDelayInterval(willDelayIntervalInSeconds is null ? null : (uint)willDelayIntervalInSeconds);
            }

            // The result of this Build is discarded. The caller builds the options again after TLS
            // has been added.
            optionsBuilder.Build();

            // TLS is added only when EnableSsl was set in Configure. Otherwise the certificate
            // flags passed in have no effect.
            AddTlsSupport(sslProtocol, ignoreCertificateChainErrors, ignoreCertificateRevocationErrors, optionsBuilder);
        }

        private void AddTlsSupport(SslProtocols sslProtocol, bool ignoreCertificateChainErrors,
            bool ignoreCertificateRevocationErrors, MQTTnet.Client.Options.MqttClientOptionsBuilder optionsBuilder)
        {
            if (!EnableSsl) return;

            // Configure TLS/SSL
            optionsBuilder.WithTls(new MQTTnet.Client.Options.MqttClientOptionsBuilderTlsParameters
            {
                UseTls = true,
                SslProtocol = sslProtocol, // .Tls has been deprecated
                AllowUntrustedCertificates = AcceptSelfSignedCertificates, // Allows self-signed certificates
                IgnoreCertificateChainErrors = ignoreCertificateChainErrors,
                IgnoreCertificateRevocationErrors = ignoreCertificateRevocationErrors,
            });
        }

        private void CheckIfConfigured()
        {
            if (!IsConfigured)
                throw new MissingConfigurationException(
                    "Mqtt client is not configured. Please call 'Configure' method before using any other method.");
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The Disposed flag makes repeated Dispose calls a no-op. The client is disposed only
            // on the explicit path.
            if (!Disposed)
            {
                if (disposing)
                    ManagedMqttClient?.Dispose();

                Disposed = true;
            }
        }

        
        /// <summary>
        ///     Starts the MQTT client. Providing all configuration options.
        ///     <para/>
        ///     Methods 'Configure' <b>and</b> one of the 'Start'-methods must be called
        ///     before any other method, excluding the constructor.
        /// </summary>
        public async Task StartFullyParameterized(int autoReconnectDelayInSeconds, int connectionCheckIntervalInSeconds,
            int maxPendingMessages, MqttPendingMessagesOverflowStrategy pendingMessagesOverflowStrategy,
            int maxTopicFiltersInSubscribeUnsubscribePackets, string clientName, bool cleanSession,
            MqttProtocolVersionSmart protocolVersion, int keepAlivePeriodInSeconds, string willMessage, string willTopic,
            MqttQualityOfServiceLevel willQualityOfService, int willDelayIntervalInSeconds,
            SslProtocols sslProtocol, bool ignoreCertificateChainErrors, bool ignoreCertificateRevocationErrors)
        {
            CheckIfConfigured();

            var optionsBuilder = new MQTTnet.Client.Options.MqttClientOptionsBuilder();

            // The smart protocol enum is shifted by 3 to reach the MQTTnet value, so its value 0
            // maps to MQTTnet value 3. Reordering either enum changes which protocol version is
            // sent.
            SetClientOptions(clientName, cleanSession, (MQTTnet.Formatter.MqttProtocolVersion)((int)protocolVersion + 3),
                keepAlivePeriodInSeconds, willMessage, willTopic, willQualityOfService, willDelayIntervalInSeconds,
                sslProtocol, ignoreCertificateChainErrors, ignoreCertificateRevocationErrors, optionsBuilder);

            // Built again after SetClientOptions so that the TLS settings added there are
            // included.
            var clientOptions = optionsBuilder.Build();

            var managedClientOptions = new ManagedMqttClientOptionsBuilder()
                .WithClientOptions(clientOptions)
                .WithAutoReconnectDelay(TimeSpan.FromSeconds(autoReconnectDelayInSeconds))
                .WithStorage(Storage)
                .WithMaxPendingMessages(maxPendingMessages)
                .WithPendingMessagesOverflowStrategy(pendingMessagesOverflowStrategy)
                .WithMaxTopicFiltersInSubscribeUnsubscribePackets(maxTopicFiltersInSubscribeUnsubscribePackets)
                .Build();

            // ConnectionCheckInterval is set directly on the built options because the builder
            // call chain does not set it.
            managedClientOptions.ConnectionCheckInterval = TimeSpan.FromSeconds(connectionCheckIntervalInSeconds);
            Options = managedClientOptions;

            await ManagedMqttClient.StartAsync(managedClientOptions);
        }

        /// <summary>
        ///     Starts the MQTT client.
        ///     More easy to use than 'StartFullyParameterized' method. Meanwhile, provides less configuration options.
        ///     <para/>
        ///     Methods 'Configure' <b>and</b> one of the 'Start'-methods must be called
        ///     before any other method, excluding the constructor.
        /// </summary>
        public async Task Start(MqttPendingMessagesOverflowStrategy pendingMessagesOverflowStrategy,
            string clientName, bool cleanSession,
            MqttProtocolVersionSmart protocolVersion, int keepAlivePeriodInSeconds, string willMessage, string willTopic,
            MqttQualityOfServiceLevel willQualityOfService, int willDelayIntervalInSeconds,
            bool ignoreCertificateChainErrors, bool ignoreCertificateRevocationErrors)
        {
            CheckIfConfigured();

            var optionsBuilder = new MQTTnet.Client.Options.MqttClientOptionsBuilder();

            SetClientOptions(clientName, cleanSession, (MQTTnet.Formatter.MqttProtocolVersion)((int)protocolVersion + 3),
                keepAlivePeriodInSeconds, willMessage, willTopic, willQualityOfService, willDelayIntervalInSeconds,
                SslProtocols.Tls12, ignoreCertificateChainErrors, ignoreCertificateRevocationErrors, optionsBuilder);

            var clientOptions = optionsBuilder.Build();

            var managedClientOptions = new ManagedMqttClientOptionsBuilder()
                .WithClientOptions(clientOptions)
                .WithAutoReconnectDelay(TimeSpan.FromSeconds(5))
                .WithStorage(Storage)
                .WithMaxPendingMessages(int.MaxValue)
                .WithPendingMessagesOverflowStrategy(pendingMessagesOverflowStrategy)
                .WithMaxTopicFiltersInSubscribeUnsubscribePackets(int.MaxValue)
                .Build();

            managedClientOptions.ConnectionCheckInterval = TimeSpan.FromSeconds(1);
            Options = managedClientOptions;

            await ManagedMqttClient.StartAsync(managedClientOptions);
        }

        /// <summary>
        ///     Starts the MQTT client. Easiest way to start the client.
        ///     Can be configured e.g. on a toString() performed in an opc-method.
        ///     <para/>
        ///     Methods 'Configure' <b>and</b> one of the 'Start'-methods must be called
        ///     before any other method, excluding the constructor.
        /// </summary>
        public async Task StartDefault(string clientName, string willMessage, string willTopic,
            bool ignoreCertificateChainErrors, bool ignoreCertificateRevocationErrors)
        {
            CheckIfConfigured();

            var optionsBuilder = new MQTTnet.Client.Options.MqttClientOptionsBuilder();

            // The defaults are a persistent session (cleanSession false), MQTT 3.1.1, a 15 s
            // keep-alive, QoS exactly-once for the will, and no will delay.
            SetClientOptions(clientName, false, MQTTnet.Formatter.MqttProtocolVersion.V311,
                15, willMessage, willTopic,
                MqttQualityOfServiceLevel.ExactlyOnce, null,
                SslProtocols.Tls12, ignoreCertificateChainErrors, ignoreCertificateRevocationErrors, optionsBuilder);

            var clientOptions = optionsBuilder.Build();

            var managedClientOptions = new ManagedMqttClientOptionsBuilder()
                .WithClientOptions(clientOptions)
                .WithAutoReconnectDelay(TimeSpan.FromSeconds(5))
                .WithStorage(Storage)
                .WithMaxPendingMessages(int.MaxValue)
                .WithPendingMessagesOverflowStrategy(MqttPendingMessagesOverflowStrategy.DropNewMessage)
                .WithMaxTopicFiltersInSubscribeUnsubscribePackets(int.MaxValue)
                .Build();

            managedClientOptions.ConnectionCheckInterval = TimeSpan.FromSeconds(1);
            Options = managedClientOptions;

            await ManagedMqttClient.StartAsync(managedClientOptions);
        }

        /// <summary>
        ///     Starts the MQTT client.
        ///     <para/>
        /// Can be configured e.g. on a toString() performed in an opc-method.
        ///     <para/>
        ///     Methods 'Configure' <b>and</b> one of the 'Start'-methods must be called
        ///     before any other method, excluding the constructor.
        /// </summary>
        public async Task StartDefaultWithoutWillMessage(string clientName, bool ignoreCertificateChainErrors, bool ignoreCertificateRevocationErrors)
        {
            CheckIfConfigured();

            // Empty will strings make SetClientOptions skip the will message.
            await StartDefault(clientName, string.Empty, string.Empty, ignoreCertificateChainErrors, ignoreCertificateRevocationErrors);
        }
        
        /// <summary>
        /// Stops the MQTT client.
        /// <para/>
        /// The 'Start'-method has to be called before this method.
        /// </summary>
        public async Task Stop()
        {
             // This has no configuration check; ManagedMqttClient is null when the parameterless
             // constructor was used.
             await ManagedMqttClient.StopAsync();
        }

        /// <summary>
        /// Subscribes the Mqtt client to the given toppic.
        /// </summary>
        /// <param name="topic">The name of the topic.</param>
        public async Task Subscribe(string topic)
        {
            CheckIfConfigured();

            var topicFilter = new MQTTnet.MqttTopicFilterBuilder()
                .WithTopic(topic)
                .Build();

            await ManagedMqttClient.SubscribeAsync(ListExtensions.AsList(topicFilter));
        }
        
        /// <summary>
        /// Subscribes the mqtt client to the given topic.
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="qualityOfServiceLevel"></param>
        public async Task SubscribeWithQualityOfServiceLevel(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel)
        {
            CheckIfConfigured();

            var topicFilter = new MQTTnet.MqttTopicFilterBuilder()
                .WithTopic(topic)
                .WithQualityOfServiceLevel(qualityOfServiceLevel)
                .Build();

            await ManagedMqttClient.SubscribeAsync(ListExtensions.AsList(topicFilter));
        }

        /// <summary>
        /// Subscribes the mqtt client to the given configured topic.
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="qualityOfServiceLevel"></param>
        /// <param name="noLocal"></param>
        /// <param name="retainAsPublished"></param>
        /// <param name="retainHandling"></param>
        public async Task SubscribeFullyParameterized(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel, bool noLocal,
           bool retainAsPublished, MqttRetainHandling retainHandling)
        {
            CheckIfConfigured();

            var topicFilter = new MQTTnet.MqttTopicFilterBuilder()
                .WithTopic(topic)
                .WithQualityOfServiceLevel(qualityOfServiceLevel)
                .WithNoLocal(noLocal)
                .WithRetainAsPublished(retainAsPublished)
                .WithRetainHandling(retainHandling)
                .Build();

            await ManagedMqttClient.SubscribeAsync(ListExtensions.AsList(topicFilter));
        }

        /// <summary>
        /// Unsubscribes the mqtt client to the given topic
        /// </summary>
        /// <param name="topic">The name of the topic.</param>
        public async Task Unsubscribe(string topic)
        {
            await ManagedMqttClient.UnsubscribeAsync(ListExtensions.AsList(topic));
        }

        #endregion
    }
}
