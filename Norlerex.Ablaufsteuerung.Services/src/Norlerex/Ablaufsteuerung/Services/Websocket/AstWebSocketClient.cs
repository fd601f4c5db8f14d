/*
 * Keeps one WebSocket connection to the API's base address and passes every received message,
 * parsed as DataHubPayload, to the registered handlers in order. Connect or ConnectOrFail creates
 * the client, subscribes the handler loop and starts a background ping every 60 seconds, then
 * never completes. Send and Stop use the client those calls created, so one of them must have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Newtonsoft.Json;
using Websocket.Client;

namespace Norlerex.Ablaufsteuerung.Services.Websocket
{
    public class AstWebSocketClient : IDisposable
    {
        private bool Disposed;

        private readonly IConfigurationService ConfigurationService;

        private WebsocketClient Client;

        /// <summary>
        /// This list is read on each received message, so handlers registered after connecting also
        /// get later messages.
        /// </summary>
        private readonly List<Func<DataHubPayload, Task>> HandlePayLoad = new List<Func<DataHubPayload, Task>>();

        public AstWebSocketClient(IConfigurationService configurationService)
        {
            ConfigurationService = configurationService;
        }

        public async Task Connect()
        {
            var serverAdress = ConfigurationService.ApiBaseUri.ToString()
                .Replace("http://", "ws://")
                .Replace("https://", "wss://");
            var uri = new Uri(serverAdress);
            Client = new WebsocketClient(uri);
            Client.ReconnectTimeout = default;
            Client.MessageReceived.Subscribe(
                async msg => { await WaitForNextPayloadAndHandle(msg); });

            await Client.Start();
            _ = Task.Run(() => StartSendingPing(Client));
            // The infinite delay keeps the returned task pending for good, so an awaiting caller
            // never resumes.
            await Task.Delay(-1);
        }

        public async Task ConnectOrFail()
        {
            var serverAdress = ConfigurationService.ApiBaseUri.ToString()
                .Replace("http://", "ws://")
                .Replace("https://", "wss://");
            var uri = new Uri(serverAdress);
            Client = new WebsocketClient(uri);
            Client.ReconnectTimeout = default;
            Client.MessageReceived.Subscribe(
                async msg => { await WaitForNextPayloadAndHandle(msg); });

            // Unlike Start in Connect, StartOrFail lets a failed first connection throw to the
            // caller.
            await Client.StartOrFail();

            _ = Task.Run(() => StartSendingPing(Client));

            await Task.Delay(-1);
        }

        public async Task Stop()
        {
            if (Client == null)
            {
                return;
            }

            await Client.Stop(WebSocketCloseStatus.Empty, "");
        }

        static async Task StartSendingPing(IWebsocketClient client)
        {
            while(true)
            {
                await Task.Delay(60000);
                // While the client is not running, the loop only waits for the next 60-second
                // round and keeps going.
                if (!client.IsRunning)
                    continue;

                client.Send("ping");
            }
        }

        public virtual void RegisterObserver(Func<DataHubPayload, Task> handlePayLoad)
        {
            HandlePayLoad.Add(handlePayLoad);
        }

        public virtual void Send(DataHubPayload dataHubPayload)
        {
            var json = JsonConvert.SerializeObject(dataHubPayload);
            var bytes = Encoding.UTF8.GetBytes(json);
            Client.Send(bytes);
        }

        private async Task WaitForNextPayloadAndHandle(ResponseMessage message)
        {
            try
            {
                // A message that fails to parse, or a handler that throws, is written to the
                // console. Handlers after a throwing one are skipped for that message.
                var controllerMessage = JsonConvert.DeserializeObject<DataHubPayload>(message.Text);
                foreach (var handler in HandlePayLoad)
                {
                    await handler(controllerMessage);
                }
            }
            catch (Exception e)
            {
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
            // Repeated Dispose calls do nothing after the first.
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
