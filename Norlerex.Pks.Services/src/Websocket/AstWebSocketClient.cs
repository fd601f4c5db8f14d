/*
 * Opens a websocket to the configured API base address, decodes each incoming text message as a
 * JSON DataHubPayload and hands it to the registered handlers in registration order. Outgoing
 * payloads are sent as UTF-8 JSON bytes. Connect must run before Send, since it creates the
 * client. After starting, a background loop sends "ping" every 60 seconds.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using MessagePack;
using Websocket.Client;

namespace Norlerex.Pks.Services.Websocket
{
    public class AstWebSocketClient : IDisposable
    {
        private readonly IConfigurationService ConfigurationService;
        private bool Disposed;
        private WebsocketClient Client;
        private readonly List<Func<DataHubPayload, Task>> HandlePayLoad = new List<Func<DataHubPayload, Task>>();
        
        public AstWebSocketClient(IConfigurationService configurationService)
        {
            ConfigurationService = configurationService;
        }

        public async Task Connect() {
            var url = new Uri(ConfigurationService.ApiBaseUri.ToString().Replace("http://", "ws://").Replace("https://", "wss://"));
            Client = new WebsocketClient(url);
            // Null switches off the library's reconnect after a period without messages, so quiet
            // connections are not recycled.
            Client.ReconnectTimeout = null;
            Client.MessageReceived.Subscribe(async msg => await WaitForNextPayloadAndHandle(msg));

            await Client.Start();
            // Wichtig! Der WebsocketClient sendet bereits ping
            // sobald dieser gestart wird, daher muss sich dieser Ping auch wirklich unterscheiden,
            // ansonsten wird der Custom Ping vom WebsocketClient nicht berücksichtigt und der Server-Seitige
            // Timestamp wird nicht refreshed.
            Task.Run(() => StartSendingPing(Client));


            // Waiting on an infinite delay means Connect's task never completes, so callers
            // awaiting it stay suspended while the socket runs.
            await Task.Delay(-1);
        }

        public async Task Stop()
        {
            if (Client == null) return;
            await Client.Stop(WebSocketCloseStatus.Empty, "");
        }

        private static async Task StartSendingPing(IWebsocketClient client) {
            while (true) {
                // The first ping goes out 60 seconds after start, and rounds are skipped while the
                // client is not running without ending the loop.
                await Task.Delay(TimeSpan.FromSeconds(60));
                if (client.IsRunning)
                    client.Send("ping");
            }
        }

        public virtual void RegisterObserver(Func<DataHubPayload, Task> handlePayLoad)
        {
            // Adding the same handler twice makes it run twice per message.
            HandlePayLoad.Add(handlePayLoad);
        }

        public virtual void Send(DataHubPayload dataHubPayload)
        {
            var jsonString = JsonSerializer.Serialize(dataHubPayload);
            var encoded = Encoding.UTF8.GetBytes(jsonString);
            Client.Send(encoded);
        }

        private async Task WaitForNextPayloadAndHandle(ResponseMessage message)
        {
            try {
                var deserialized = JsonSerializer.Deserialize<DataHubPayload>(message.Text);
                // Handlers run one after another, and an exception in one skips the remaining
                // handlers for that message. The catch below only logs it.
                foreach (var currentHandler in HandlePayLoad)
                {
                    await currentHandler.Invoke(deserialized);
                }
            }
            catch (Exception e) {
                Console.WriteLine("Error handling with websocket handler");
                Console.WriteLine(e);
            }        
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the client is disposed at most once.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                Client?.Dispose();
            }

            Disposed = true;
        }
    }
}
