// Stand-in for the MQTTnet 3 API (not served): the client and its handler extensions, handing the
// connection, publishing and subscribing on to MQTTnet 5.
extern alias MQTTnet5;

using System;
using System.Buffers;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Receiving;
using V5 = MQTTnet5::MQTTnet;

namespace MQTTnet.Client
{
    public interface IMqttClient : IDisposable
    {
        bool IsConnected { get; }
        IMqttClientConnectedHandler ConnectedHandler { get; set; }
        IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        Task ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken = default);
        Task DisconnectAsync();
        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default);
        Task SubscribeAsync(MqttTopicFilter topicFilter);
        Task UnsubscribeAsync(string topic);
    }

    public static class MqttClientExtensions
    {
        public static Task SubscribeAsync(this IMqttClient client, string topic)
            => client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(topic).Build());

        public static IMqttClient UseConnectedHandler(this IMqttClient client, Func<MqttClientConnectedEventArgs, Task> handler)
        {
            client.ConnectedHandler = new MqttClientConnectedHandlerDelegate(handler);
            return client;
        }

        public static IMqttClient UseConnectedHandler(this IMqttClient client, Action<MqttClientConnectedEventArgs> handler)
        {
            client.ConnectedHandler = new MqttClientConnectedHandlerDelegate(handler);
            return client;
        }

        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Action<MqttClientDisconnectedEventArgs> handler)
        {
            client.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(handler);
            return client;
        }

        public static IMqttClient UseApplicationMessageReceivedHandler(this IMqttClient client, Action<MqttApplicationMessageReceivedEventArgs> handler)
        {
            client.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(handler);
            return client;
        }
    }

    public class MqttClient : IMqttClient
    {
        private readonly V5.IMqttClient Inner;

        public MqttClient()
        {
            Inner = new V5.MqttClientFactory().CreateMqttClient();
            Inner.ConnectedAsync += _ => ConnectedHandler?.HandleConnectedAsync(new MqttClientConnectedEventArgs()) ?? Task.CompletedTask;
            Inner.DisconnectedAsync += e => DisconnectedHandler?.HandleDisconnectedAsync(new MqttClientDisconnectedEventArgs(e.ClientWasConnected, e.Exception)) ?? Task.CompletedTask;
            Inner.ApplicationMessageReceivedAsync += e => ApplicationMessageReceivedHandler?.HandleApplicationMessageReceivedAsync(
                new MqttApplicationMessageReceivedEventArgs(e.ClientId, FromV5(e.ApplicationMessage))) ?? Task.CompletedTask;
        }

        public bool IsConnected => Inner.IsConnected;
        public IMqttClientConnectedHandler ConnectedHandler { get; set; }
        public IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        public Task ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken = default)
            => Inner.ConnectAsync(ToV5(options), cancellationToken);

        public Task DisconnectAsync() => Inner.DisconnectAsync(new V5.MqttClientDisconnectOptions(), CancellationToken.None);

        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default)
        {
            var result = await Inner.PublishAsync(ToV5(applicationMessage), cancellationToken).ConfigureAwait(false);
            return new MqttClientPublishResult { ReasonCode = (MqttClientPublishReasonCode)(int)result.ReasonCode, ReasonString = result.ReasonString };
        }

        public Task SubscribeAsync(MqttTopicFilter topicFilter)
            => Inner.SubscribeAsync(new V5.MqttClientSubscribeOptionsBuilder().WithTopicFilter(topicFilter.Topic,
                (MQTTnet5::MQTTnet.Protocol.MqttQualityOfServiceLevel)(int)topicFilter.QualityOfServiceLevel, topicFilter.NoLocal,
                topicFilter.RetainAsPublished, (MQTTnet5::MQTTnet.Protocol.MqttRetainHandling)(int)topicFilter.RetainHandling).Build(), CancellationToken.None);

        public Task UnsubscribeAsync(string topic)
            => Inner.UnsubscribeAsync(new V5.MqttClientUnsubscribeOptionsBuilder().WithTopicFilter(topic).Build(), CancellationToken.None);

        public void Dispose() => Inner.Dispose();

        private static V5.MqttClientOptions ToV5(IMqttClientOptions options)
        {
            var builder = new V5.MqttClientOptionsBuilder()
                .WithTcpServer(options.Server, options.Port)
                .WithClientId(options.ClientId)
                .WithCleanSession(options.CleanSession)
                .WithTimeout(options.CommunicationTimeout)
                .WithKeepAlivePeriod(options.KeepAlivePeriod)
                .WithProtocolVersion((MQTTnet5::MQTTnet.Formatter.MqttProtocolVersion)(int)options.ProtocolVersion);
            if (options.UserName != null) builder.WithCredentials(options.UserName, options.Password);
            if (options.WillMessage != null)
            {
                builder.WithWillTopic(options.WillMessage.Topic)
                    .WithWillPayload(options.WillMessage.Payload)
                    .WithWillQualityOfServiceLevel((MQTTnet5::MQTTnet.Protocol.MqttQualityOfServiceLevel)(int)options.WillMessage.QualityOfServiceLevel)
                    .WithWillRetain(options.WillMessage.Retain);
                if (options.WillDelayInterval.HasValue) builder.WithWillDelayInterval(options.WillDelayInterval.Value);
            }
            var tls = options.Tls;
            if (tls != null && tls.UseTls)
            {
                builder.WithTlsOptions(o => o.UseTls(true)
                    .WithSslProtocols(tls.SslProtocol)
                    .WithAllowUntrustedCertificates(tls.AllowUntrustedCertificates)
                    .WithIgnoreCertificateChainErrors(tls.IgnoreCertificateChainErrors)
                    .WithIgnoreCertificateRevocationErrors(tls.IgnoreCertificateRevocationErrors));
            }
            return builder.Build();
        }

        internal static V5.MqttApplicationMessage ToV5(MqttApplicationMessage message)
            => new V5.MqttApplicationMessageBuilder()
                .WithTopic(message.Topic)
                .WithPayload(message.Payload ?? Array.Empty<byte>())
                .WithQualityOfServiceLevel((MQTTnet5::MQTTnet.Protocol.MqttQualityOfServiceLevel)(int)message.QualityOfServiceLevel)
                .WithRetainFlag(message.Retain)
                .WithContentType(message.ContentType)
                .WithResponseTopic(message.ResponseTopic)
                .Build();

        internal static MqttApplicationMessage FromV5(V5.MqttApplicationMessage message) => new MqttApplicationMessage
        {
            Topic = message.Topic,
            Payload = message.Payload.ToArray(),
            QualityOfServiceLevel = (Protocol.MqttQualityOfServiceLevel)(int)message.QualityOfServiceLevel,
            Retain = message.Retain,
            Dup = message.Dup,
            ContentType = message.ContentType,
            ResponseTopic = message.ResponseTopic
        };
    }
}

namespace MQTTnet.Server.Internal
{
    public static class MqttTopicFilterComparer
    {
        public static bool IsMatch(string topic, string filter)
            => V5.MqttTopicFilterComparer.Compare(topic, filter) == V5.MqttTopicFilterCompareResult.IsMatch;
    }
}
