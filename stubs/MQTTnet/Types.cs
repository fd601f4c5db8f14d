// Stand-in for the MQTTnet 3 API (not served; only MQTTnet 5 is): messages, options, handlers and
// results as the callers use them. Client.cs and ManagedClient.cs hand the work on to MQTTnet 5.
using System;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using MQTTnet.Protocol;

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel { AtMostOnce = 0, AtLeastOnce = 1, ExactlyOnce = 2 }

    public enum MqttRetainHandling { SendAtSubscribe = 0, SendAtSubscribeIfNewSubscriptionOnly = 1, DoNotSendOnSubscribe = 2 }
}

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion { Unknown = 0, V310 = 3, V311 = 4, V500 = 5 }
}

namespace MQTTnet
{
    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; } = Array.Empty<byte>();
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public bool Retain { get; set; }
        public bool Dup { get; set; }
        public string ContentType { get; set; }
        public string ResponseTopic { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage Message = new MqttApplicationMessage();

        public MqttApplicationMessageBuilder WithTopic(string topic) { Message.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(byte[] payload) { Message.Payload = payload ?? Array.Empty<byte>(); return this; }
        public MqttApplicationMessageBuilder WithPayload(string payload) => WithPayload(payload == null ? null : Encoding.UTF8.GetBytes(payload));
        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel level) { Message.QualityOfServiceLevel = level; return this; }
        public MqttApplicationMessageBuilder WithAtMostOnceQoS() => WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce);
        public MqttApplicationMessageBuilder WithRetainFlag(bool value = true) { Message.Retain = value; return this; }
        public MqttApplicationMessage Build() => Message;
    }

    public enum MqttApplicationMessageReceivedReasonCode { Success = 0, NoMatchingSubscribers = 16, UnspecifiedError = 128, ImplementationSpecificError = 131, NotAuthorized = 135, TopicNameInvalid = 144, PacketIdentifierInUse = 145, QuotaExceeded = 151, PayloadFormatInvalid = 153 }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(string clientId, MqttApplicationMessage applicationMessage)
        {
            ClientId = clientId;
            ApplicationMessage = applicationMessage;
        }

        public string ClientId { get; }
        public MqttApplicationMessage ApplicationMessage { get; }
        public bool ProcessingFailed { get; set; }
        public MqttApplicationMessageReceivedReasonCode ReasonCode { get; set; }
        public bool IsHandled { get; set; }
        public bool AutoAcknowledge { get; set; } = true;
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public bool NoLocal { get; set; }
        public bool RetainAsPublished { get; set; }
        public MqttRetainHandling RetainHandling { get; set; }
    }

    public class MqttTopicFilterBuilder
    {
        private readonly MqttTopicFilter Filter = new MqttTopicFilter();

        public MqttTopicFilterBuilder WithTopic(string topic) { Filter.Topic = topic; return this; }
        public MqttTopicFilterBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel level) { Filter.QualityOfServiceLevel = level; return this; }
        public MqttTopicFilterBuilder WithNoLocal(bool value = true) { Filter.NoLocal = value; return this; }
        public MqttTopicFilterBuilder WithRetainAsPublished(bool value = true) { Filter.RetainAsPublished = value; return this; }
        public MqttTopicFilterBuilder WithRetainHandling(MqttRetainHandling value) { Filter.RetainHandling = value; return this; }
        public MqttTopicFilter Build() => Filter;
    }

    public interface IMqttFactory
    {
        Client.IMqttClient CreateMqttClient();
    }

    public class MqttFactory : IMqttFactory
    {
        public Client.IMqttClient CreateMqttClient() => new Client.MqttClient();
    }
}

namespace MQTTnet.Client.Connecting
{
    public class MqttClientConnectedEventArgs : EventArgs { }

    public interface IMqttClientConnectedHandler
    {
        Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs);
    }

    public class MqttClientConnectedHandlerDelegate : IMqttClientConnectedHandler
    {
        private readonly Func<MqttClientConnectedEventArgs, Task> Handler;
        public MqttClientConnectedHandlerDelegate(Action<MqttClientConnectedEventArgs> handler) : this(e => { handler(e); return Task.CompletedTask; }) { }
        public MqttClientConnectedHandlerDelegate(Func<MqttClientConnectedEventArgs, Task> handler) { Handler = handler; }
        public Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs) => Handler(eventArgs);
    }
}

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected, Exception exception)
        {
            ClientWasConnected = clientWasConnected;
            Exception = exception;
        }

        public bool ClientWasConnected { get; }
        public Exception Exception { get; }
    }

    public interface IMqttClientDisconnectedHandler
    {
        Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs);
    }

    public class MqttClientDisconnectedHandlerDelegate : IMqttClientDisconnectedHandler
    {
        private readonly Func<MqttClientDisconnectedEventArgs, Task> Handler;
        public MqttClientDisconnectedHandlerDelegate(Action<MqttClientDisconnectedEventArgs> handler) : this(e => { handler(e); return Task.CompletedTask; }) { }
        public MqttClientDisconnectedHandlerDelegate(Func<MqttClientDisconnectedEventArgs, Task> handler) { Handler = handler; }
        public Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs) => Handler(eventArgs);
    }
}

namespace MQTTnet.Client.Receiving
{
    public interface IMqttApplicationMessageReceivedHandler
    {
        Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs);
    }

    public class MqttApplicationMessageReceivedHandlerDelegate : IMqttApplicationMessageReceivedHandler
    {
        private readonly Func<MqttApplicationMessageReceivedEventArgs, Task> Handler;
        public MqttApplicationMessageReceivedHandlerDelegate(Action<MqttApplicationMessageReceivedEventArgs> handler) : this(e => { handler(e); return Task.CompletedTask; }) { }
        public MqttApplicationMessageReceivedHandlerDelegate(Func<MqttApplicationMessageReceivedEventArgs, Task> handler) { Handler = handler; }
        public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs) => Handler(eventArgs);
    }
}

namespace MQTTnet.Client.Publishing
{
    public enum MqttClientPublishReasonCode { Success = 0, NoMatchingSubscribers = 16, UnspecifiedError = 128, ImplementationSpecificError = 131, NotAuthorized = 135, TopicNameInvalid = 144, PacketIdentifierInUse = 145, QuotaExceeded = 151, PayloadFormatInvalid = 153 }

    public class MqttClientPublishResult
    {
        public MqttClientPublishReasonCode ReasonCode { get; set; }
        public string ReasonString { get; set; }
    }
}

namespace MQTTnet.Client.Options
{
    public interface IMqttClientOptions
    {
        string ClientId { get; }
        string Server { get; }
        int? Port { get; }
        string UserName { get; }
        string Password { get; }
        bool CleanSession { get; }
        TimeSpan CommunicationTimeout { get; }
        TimeSpan KeepAlivePeriod { get; }
        Formatter.MqttProtocolVersion ProtocolVersion { get; }
        MqttApplicationMessage WillMessage { get; }
        uint? WillDelayInterval { get; }
        MqttClientOptionsBuilderTlsParameters Tls { get; }
    }

    public class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public string Server { get; set; }
        public int? Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool CleanSession { get; set; } = true;
        public TimeSpan CommunicationTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public Formatter.MqttProtocolVersion ProtocolVersion { get; set; } = Formatter.MqttProtocolVersion.V311;
        public MqttApplicationMessage WillMessage { get; set; }
        public uint? WillDelayInterval { get; set; }
        public MqttClientOptionsBuilderTlsParameters Tls { get; set; } = new MqttClientOptionsBuilderTlsParameters();
    }

    public class MqttClientOptionsBuilderTlsParameters
    {
        public bool UseTls { get; set; }
        public SslProtocols SslProtocol { get; set; } = SslProtocols.Tls12;
        public bool AllowUntrustedCertificates { get; set; }
        public bool IgnoreCertificateChainErrors { get; set; }
        public bool IgnoreCertificateRevocationErrors { get; set; }
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions Options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null) { Options.Server = server; Options.Port = port; return this; }
        public MqttClientOptionsBuilder WithCredentials(string userName, string password) { Options.UserName = userName; Options.Password = password; return this; }
        public MqttClientOptionsBuilder WithCleanSession(bool value = true) { Options.CleanSession = value; return this; }
        public MqttClientOptionsBuilder WithWillMessage(MqttApplicationMessage message) { Options.WillMessage = message; return this; }
        public MqttClientOptionsBuilder WithWillDelayInterval(uint? seconds) { Options.WillDelayInterval = seconds; return this; }
        public MqttClientOptionsBuilder WithClientId(string clientId) { Options.ClientId = clientId; return this; }
        public MqttClientOptionsBuilder WithCommunicationTimeout(TimeSpan timeout) { Options.CommunicationTimeout = timeout; return this; }
        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan period) { Options.KeepAlivePeriod = period; return this; }
        public MqttClientOptionsBuilder WithProtocolVersion(Formatter.MqttProtocolVersion version) { Options.ProtocolVersion = version; return this; }
        public MqttClientOptionsBuilder WithTls(MqttClientOptionsBuilderTlsParameters parameters) { Options.Tls = parameters; return this; }
        public IMqttClientOptions Build() => Options;
    }
}

namespace MQTTnet.Server
{
    /// <summary>A broker that messages can be published through; the callers hand one in.</summary>
    public interface IMqttServer
    {
        Task PublishAsync(MqttApplicationMessage applicationMessage);
    }
}
