// Stand-in for MQTTnet.Extensions.ManagedClient 3 (not served): a client that keeps connecting,
// queues messages while it is offline (in the given storage) and renews its subscriptions after
// each connect. The connection itself is the stand-in MqttClient on MQTTnet 5.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Receiving;

namespace MQTTnet.Extensions.ManagedClient
{
    public enum MqttPendingMessagesOverflowStrategy { DropOldestQueuedMessage, DropNewMessage }

    public class ManagedMqttApplicationMessage
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public MqttApplicationMessage ApplicationMessage { get; set; }
    }

    public class ManagedMqttApplicationMessageBuilder
    {
        private MqttApplicationMessage Message;
        public ManagedMqttApplicationMessageBuilder WithApplicationMessage(MqttApplicationMessage message) { Message = message; return this; }
        public ManagedMqttApplicationMessage Build() => new ManagedMqttApplicationMessage { ApplicationMessage = Message };
    }

    public interface IManagedMqttClientStorage
    {
        Task SaveQueuedMessagesAsync(IList<ManagedMqttApplicationMessage> messages);
        Task<IList<ManagedMqttApplicationMessage>> LoadQueuedMessagesAsync();
    }

    public class ManagedMqttClientOptions
    {
        public IMqttClientOptions ClientOptions { get; set; }
        public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);
        public TimeSpan ConnectionCheckInterval { get; set; } = TimeSpan.FromSeconds(1);
        public IManagedMqttClientStorage Storage { get; set; }
        public int MaxPendingMessages { get; set; } = int.MaxValue;
        public MqttPendingMessagesOverflowStrategy PendingMessagesOverflowStrategy { get; set; } = MqttPendingMessagesOverflowStrategy.DropNewMessage;
        public int MaxTopicFiltersInSubscribeUnsubscribePackets { get; set; } = int.MaxValue;
    }

    public class ManagedMqttClientOptionsBuilder
    {
        private readonly ManagedMqttClientOptions Options = new ManagedMqttClientOptions();
        public ManagedMqttClientOptionsBuilder WithClientOptions(IMqttClientOptions options) { Options.ClientOptions = options; return this; }
        public ManagedMqttClientOptionsBuilder WithMaxPendingMessages(int value) { Options.MaxPendingMessages = value; return this; }
        public ManagedMqttClientOptionsBuilder WithStorage(IManagedMqttClientStorage storage) { Options.Storage = storage; return this; }
        public ManagedMqttClientOptionsBuilder WithAutoReconnectDelay(TimeSpan delay) { Options.AutoReconnectDelay = delay; return this; }
        public ManagedMqttClientOptionsBuilder WithPendingMessagesOverflowStrategy(MqttPendingMessagesOverflowStrategy value) { Options.PendingMessagesOverflowStrategy = value; return this; }
        public ManagedMqttClientOptionsBuilder WithMaxTopicFiltersInSubscribeUnsubscribePackets(int value) { Options.MaxTopicFiltersInSubscribeUnsubscribePackets = value; return this; }
        public ManagedMqttClientOptions Build() => Options;
    }

    public class ManagedProcessFailedEventArgs : EventArgs
    {
        public ManagedProcessFailedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public interface IConnectingFailedHandler
    {
        Task HandleConnectingFailedAsync(ManagedProcessFailedEventArgs eventArgs);
    }

    public class ConnectingFailedHandlerDelegate : IConnectingFailedHandler
    {
        private readonly Action<ManagedProcessFailedEventArgs> Handler;
        public ConnectingFailedHandlerDelegate(Action<ManagedProcessFailedEventArgs> handler) { Handler = handler; }
        public Task HandleConnectingFailedAsync(ManagedProcessFailedEventArgs eventArgs) { Handler(eventArgs); return Task.CompletedTask; }
    }

    public interface IManagedMqttClient : IDisposable
    {
        bool IsConnected { get; }
        bool IsStarted { get; }
        int PendingApplicationMessagesCount { get; }
        IMqttClientConnectedHandler ConnectedHandler { get; set; }
        IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        IConnectingFailedHandler ConnectingFailedHandler { get; set; }
        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        Task StartAsync(ManagedMqttClientOptions options);
        Task StopAsync();
        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage);
        Task PublishAsync(ManagedMqttApplicationMessage applicationMessage);
        Task SubscribeAsync(IEnumerable<MqttTopicFilter> topicFilters);
        Task SubscribeAsync(string topic);
        Task UnsubscribeAsync(IEnumerable<string> topics);
        void UseApplicationMessageReceivedHandler(Action<MqttApplicationMessageReceivedEventArgs> handler);
    }

    public static class MqttFactoryExtensions
    {
        public static IManagedMqttClient CreateManagedMqttClient(this IMqttFactory factory) => new ManagedMqttClient(factory.CreateMqttClient());
    }

    public class ManagedMqttClient : IManagedMqttClient
    {
        private readonly IMqttClient Client;
        private readonly List<ManagedMqttApplicationMessage> Queue = new List<ManagedMqttApplicationMessage>();
        private readonly Dictionary<string, MqttTopicFilter> Subscriptions = new Dictionary<string, MqttTopicFilter>();
        private readonly SemaphoreSlim Wakeup = new SemaphoreSlim(0);
        private ManagedMqttClientOptions Options;
        private CancellationTokenSource Stopping;
        private Task Loop;

        public ManagedMqttClient(IMqttClient client)
        {
            Client = client;
            Client.ConnectedHandler = new MqttClientConnectedHandlerDelegate(e => ConnectedHandler?.HandleConnectedAsync(e) ?? Task.CompletedTask);
            Client.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(e => DisconnectedHandler?.HandleDisconnectedAsync(e) ?? Task.CompletedTask);
            Client.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(e => ApplicationMessageReceivedHandler?.HandleApplicationMessageReceivedAsync(e) ?? Task.CompletedTask);
        }

        public bool IsConnected => Client.IsConnected;
        public bool IsStarted => Loop != null;
        public int PendingApplicationMessagesCount { get { lock (Queue) return Queue.Count; } }
        public IMqttClientConnectedHandler ConnectedHandler { get; set; }
        public IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        public IConnectingFailedHandler ConnectingFailedHandler { get; set; }
        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        public void UseApplicationMessageReceivedHandler(Action<MqttApplicationMessageReceivedEventArgs> handler)
            => ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(handler);

        public async Task StartAsync(ManagedMqttClientOptions options)
        {
            if (Loop != null) throw new InvalidOperationException("The managed client is already started.");
            Options = options;
            if (options.Storage != null)
            {
                var stored = await options.Storage.LoadQueuedMessagesAsync().ConfigureAwait(false);
                lock (Queue) Queue.AddRange(stored ?? new List<ManagedMqttApplicationMessage>());
            }
            Stopping = new CancellationTokenSource();
            Loop = Task.Run(() => Maintain(Stopping.Token));
        }

        public async Task StopAsync()
        {
            if (Loop == null) return;
            Stopping.Cancel();
            Wakeup.Release();
            await Loop.ConfigureAwait(false);
            Loop = null;
            if (Client.IsConnected) await Client.DisconnectAsync().ConfigureAwait(false);
        }

        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage)
        {
            await PublishAsync(new ManagedMqttApplicationMessageBuilder().WithApplicationMessage(applicationMessage).Build()).ConfigureAwait(false);
            return new MqttClientPublishResult { ReasonCode = MqttClientPublishReasonCode.Success };
        }

        /// <summary>Queues the message; when the queue is full the overflow strategy drops one.</summary>
        public async Task PublishAsync(ManagedMqttApplicationMessage applicationMessage)
        {
            lock (Queue)
            {
                if (Options != null && Queue.Count >= Options.MaxPendingMessages)
                {
                    if (Options.PendingMessagesOverflowStrategy == MqttPendingMessagesOverflowStrategy.DropNewMessage) return;
                    Queue.RemoveAt(0);
                }
                Queue.Add(applicationMessage);
            }
            await SaveQueue().ConfigureAwait(false);
            Wakeup.Release();
        }

        public async Task SubscribeAsync(IEnumerable<MqttTopicFilter> topicFilters)
        {
            foreach (var filter in topicFilters)
            {
                lock (Subscriptions) Subscriptions[filter.Topic] = filter;
                if (Client.IsConnected) await Client.SubscribeAsync(filter).ConfigureAwait(false);
            }
        }

        public Task SubscribeAsync(string topic) => SubscribeAsync(new[] { new MqttTopicFilterBuilder().WithTopic(topic).Build() });

        public async Task UnsubscribeAsync(IEnumerable<string> topics)
        {
            foreach (var topic in topics)
            {
                lock (Subscriptions) Subscriptions.Remove(topic);
                if (Client.IsConnected) await Client.UnsubscribeAsync(topic).ConfigureAwait(false);
            }
        }

        public void Dispose()
        {
            StopAsync().GetAwaiter().GetResult();
            Client.Dispose();
        }

        private async Task Maintain(CancellationToken stopping)
        {
            while (!stopping.IsCancellationRequested)
            {
                var wait = Options.ConnectionCheckInterval;
                try
                {
                    if (!Client.IsConnected)
                    {
                        await Client.ConnectAsync(Options.ClientOptions, stopping).ConfigureAwait(false);
                        List<MqttTopicFilter> filters;
                        lock (Subscriptions) filters = Subscriptions.Values.ToList();
                        foreach (var filter in filters) await Client.SubscribeAsync(filter).ConfigureAwait(false);
                    }
                    await SendQueued().ConfigureAwait(false);
                }
                catch (Exception e) when (!stopping.IsCancellationRequested)
                {
                    if (!Client.IsConnected)
                    {
                        wait = Options.AutoReconnectDelay;
                        if (ConnectingFailedHandler != null) await ConnectingFailedHandler.HandleConnectingFailedAsync(new ManagedProcessFailedEventArgs(e)).ConfigureAwait(false);
                    }
                }
                catch (Exception) { }
                try { await Wakeup.WaitAsync(wait, stopping).ConfigureAwait(false); } catch (OperationCanceledException) { }
            }
        }

        private async Task SendQueued()
        {
            while (Client.IsConnected)
            {
                ManagedMqttApplicationMessage next;
                lock (Queue) next = Queue.FirstOrDefault();
                if (next == null) return;
                await Client.PublishAsync(next.ApplicationMessage).ConfigureAwait(false);
                lock (Queue) Queue.Remove(next);
                await SaveQueue().ConfigureAwait(false);
            }
        }

        private Task SaveQueue()
        {
            List<ManagedMqttApplicationMessage> snapshot;
            lock (Queue) snapshot = Queue.ToList();
            return Options?.Storage?.SaveQueuedMessagesAsync(snapshot) ?? Task.CompletedTask;
        }
    }
}
