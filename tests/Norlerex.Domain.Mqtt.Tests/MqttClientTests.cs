extern alias MQTTnet5;

using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.ProcessMessages.ProcessStateMessage;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Mqtt.Client.Credentials;
using Norlerex.Domain.Mqtt.Client.Settings;
using Norlerex.Domain.Mqtt.ClientUnmanaged;
using Norlerex.Domain.Mqtt.Topics.ProcessMessages;
using Xunit;
using V5 = MQTTnet5::MQTTnet;

namespace Norlerex.Domain.Mqtt.Tests
{
    /// <summary>MQTTnet 5's broker on 127.0.0.1 that records every publish.</summary>
    public sealed class Broker : IAsyncDisposable
    {
        public V5.Server.MqttServer Server { get; private set; }
        public int Port { get; private set; }
        public ConcurrentQueue<(string Topic, string Payload)> Published { get; } = new();

        public static async Task<Broker> StartAsync()
        {
            var broker = new Broker();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            broker.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var options = new V5.Server.MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(broker.Port).Build();
            broker.Server = new V5.Server.MqttServerFactory().CreateMqttServer(options);
            broker.Server.InterceptingPublishAsync += e =>
            {
                broker.Published.Enqueue((e.ApplicationMessage.Topic, Encoding.UTF8.GetString(e.ApplicationMessage.Payload.ToArray())));
                return Task.CompletedTask;
            };
            await broker.Server.StartAsync();
            return broker;
        }

        public async Task<string> PayloadOf(string topic)
        {
            for (var i = 0; i < 100 && !Published.Any(p => p.Topic == topic); i++) await Task.Delay(50);
            return Published.FirstOrDefault(p => p.Topic == topic).Payload;
        }

        public async ValueTask DisposeAsync()
        {
            await Server.StopAsync(new V5.Server.MqttServerStopOptions());
            Server.Dispose();
        }
    }

    public class MqttClientTests
    {
        private static MqttClientSettings Settings(int port, string area) =>
            new MqttClientSettings(new Uri("127.0.0.1", UriKind.Relative), area, "dev7", false, false, port);

        [Fact]
        public async Task Connect_announces_the_device_and_topic_services_publish_below_it()
        {
            await using var broker = await Broker.StartAsync();
            var client = new DefaultMqttClient();
            client.ChangeSettingsWithoutDisconnect(Settings(broker.Port, "area1"));

            await client.Connect(new DefaultMqttClientCredentials("user", "secret"));
            new ProcessMessageService(client).SendStartOfSequence(new ProcessStateMessage { IndexOfCurrentStep = 3 });

            Assert.NotNull(await broker.PayloadOf("area1/devices/dev7/connect"));
            Assert.Contains("\"IndexOfCurrentStep\":3", await broker.PayloadOf("area1/devices/dev7/startofsequence"));
            await client.Disconnect();
            Assert.NotNull(await broker.PayloadOf("area1/devices/dev7/disconnect"));
        }

        [Fact]
        public async Task Subscribed_callback_receives_messages_of_its_topic()
        {
            await using var broker = await Broker.StartAsync();
            var client = new DefaultMqttClient { PreventSendingConnectStateInformation = true };
            client.ChangeSettingsWithoutDisconnect(Settings(broker.Port, "area1"));
            await client.Connect(new DefaultMqttClientCredentials("user", "secret"));
            var received = new TaskCompletionSource<string>();

            await client.SubscribeWithCallback("area1/devices/dev7/command", m => received.TrySetResult(Encoding.UTF8.GetString(m.Payload)));
            await broker.Server.InjectApplicationMessage(new V5.Server.InjectedMqttApplicationMessage(
                new V5.MqttApplicationMessageBuilder().WithTopic("area1/devices/dev7/command").WithPayload("start").Build()));

            Assert.Equal("start", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            await client.Disconnect();
        }

        [Fact]
        public async Task Subscribed_callback_receives_the_retained_message_of_its_topic()
        {
            await using var broker = await Broker.StartAsync();
            var client = new DefaultMqttClient { PreventSendingConnectStateInformation = true };
            client.ChangeSettingsWithoutDisconnect(Settings(broker.Port, "area1"));
            await client.Connect(new DefaultMqttClientCredentials("user", "secret"));
            await broker.Server.InjectApplicationMessage(new V5.Server.InjectedMqttApplicationMessage(
                new V5.MqttApplicationMessageBuilder().WithTopic("area1/devices/dev7/command").WithPayload("start").WithRetainFlag().Build()));
            var received = new TaskCompletionSource<string>();

            await client.SubscribeWithCallback("area1/devices/dev7/command", m => received.TrySetResult(Encoding.UTF8.GetString(m.Payload)));

            Assert.Equal("start", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            await client.Disconnect();
        }

        [Fact]
        public async Task Callbacks_subscribed_to_two_topics_each_receive_the_messages_of_their_own_topic()
        {
            await using var broker = await Broker.StartAsync();
            var client = new DefaultMqttClient { PreventSendingConnectStateInformation = true };
            client.ChangeSettingsWithoutDisconnect(Settings(broker.Port, "area1"));
            await client.Connect(new DefaultMqttClientCredentials("user", "secret"));
            var received = new ConcurrentQueue<string>();

            await client.SubscribeWithCallback("area1/devices/dev7/command", m => received.Enqueue("command: " + m.Topic));
            await client.SubscribeWithCallback("area1/devices/dev7/settings", m => received.Enqueue("settings: " + m.Topic));
            foreach (var topic in new[] { "area1/devices/dev7/command", "area1/devices/dev7/settings" })
                await broker.Server.InjectApplicationMessage(new V5.Server.InjectedMqttApplicationMessage(
                    new V5.MqttApplicationMessageBuilder().WithTopic(topic).WithPayload("x").Build()));
            for (var i = 0; i < 100 && received.Count < 2; i++) await Task.Delay(50);

            Assert.Equal(new[] { "command: area1/devices/dev7/command", "settings: area1/devices/dev7/settings" }, received);
            await client.Disconnect();
        }

        [Fact]
        public async Task Changed_settings_reconnect_and_move_the_topics_to_the_new_area()
        {
            await using var broker = await Broker.StartAsync();
            var client = new DefaultMqttClient();
            client.ChangeSettingsWithoutDisconnect(Settings(broker.Port, "area1"));
            await client.Connect(new DefaultMqttClientCredentials("user", "secret"));

            await client.ChangeSettings(Settings(broker.Port, string.Empty));
            await client.PublishMessageAsync("isalive", "yes");

            Assert.NotNull(await broker.PayloadOf("area1/devices/dev7/disconnect"));
            Assert.NotNull(await broker.PayloadOf("devices/dev7/connect"));
            Assert.Equal("\"yes\"", await broker.PayloadOf("devices/dev7/isalive"));
            await client.Disconnect();
        }

        [Fact]
        public void Unmanaged_client_refuses_to_publish_while_not_connected()
        {
            var client = new MqttClientUnmanaged();
            var message = new MQTTnet.MqttApplicationMessageBuilder().WithTopic("t").Build();

            Assert.Throws<InvalidOperationException>(() => client.PublishMessage(message));
        }
    }
}
