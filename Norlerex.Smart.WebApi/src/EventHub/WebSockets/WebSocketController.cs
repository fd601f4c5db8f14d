/*
 * Accepts WebSocket connections on /api/v1.0/ and reads text messages from each one until the
 * client closes it. Messages that contain the OPC UA server start or stop command path call the
 * connection handler. Failures from those calls are published as error events, so the socket stays
 * open. Each connection is registered with the hub before reading starts and removed again once it
 * is closed.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;
using Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;
using Microsoft.AspNetCore.Mvc;
using System.Security.Cryptography;
using System.Text;

namespace Norlerex.Smart.WebApi.EventHub.WebSockets
{
    public sealed class WebSocketController : Controller
    {
        private readonly IOpcUaConnectionHandler OpcUaHandler;
        private readonly IEventPublisher EventPublisher;
        private readonly ITranslationService TranslationService;

        public WebSocketController(IWebSocketHub webSocketHub, IOpcUaConnectionHandler opcUaHandler,
            IEventPublisher eventPublisher, ITranslationService translationService)
        {
            TranslationService = translationService;
            this.WebSocketHub = webSocketHub;
            OpcUaHandler = opcUaHandler;
            EventPublisher = eventPublisher;
        }
        private readonly IWebSocketHub WebSocketHub;


        [Route("/api/v1.0/")]
        public async Task Get() 
        {
            try
            {
                var context = ControllerContext.HttpContext;
                var isSocketRequest = context.WebSockets.IsWebSocketRequest;

                if (isSocketRequest)
                {
                    var webSocket = await context.WebSockets.AcceptWebSocketAsync();

                    var webSocketAdapter = new WebSocketAbstraction.WebSocketAdapter(webSocket);
                    // The adapter is registered before any message is read, so the hub can reach
                    // the connection for its whole lifetime; the same instance is needed for
                    // Remove below.
                    WebSocketHub.Register(webSocketAdapter);

                    try
                    {
                        await ProcessWebSocket(webSocket);
                        // After the close handshake the request polls until the socket reports
                        // Closed, so the adapter stays in the hub until then.
                        await WaitTillWebsocketIsClosed(webSocket);
                    }
                    finally
                    {
                        // Runs even when processing throws, so the hub never keeps an adapter
                        // whose request has ended.
                        WebSocketHub.Remove(webSocketAdapter);
                    }
                }
                else
                {
                    // Plain HTTP requests to this route get 400 and no socket.
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                }
            }
            catch
            {
                //API muss immer gehen
            }
        }

        private async Task WaitTillWebsocketIsClosed(System.Net.WebSockets.WebSocket webSocket)
        {
            // Checks once per second; only the Closed state ends the wait.
            while (!(webSocket.State == System.Net.WebSockets.WebSocketState.Closed))
            {
                await Task.Delay(1000);
            }
        }

        public async Task ProcessWebSocket(System.Net.WebSockets.WebSocket webSocket)
        {
            // With no cancellation, each receive waits until the client sends something or closes.
            var cancelToken = CancellationToken.None;
            // Each receive fills at most 1024 bytes, so a longer message arrives over several loop
            // passes and each chunk is checked on its own.
            var buffer = new byte[1024];
            var received = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancelToken);

            // A received close frame sets CloseStatus, which ends the loop; every other message,
            // including binary ones, goes through the text checks.
            while (!webSocket.CloseStatus.HasValue)
            {
                var receivedText = Encoding.UTF8.GetString(buffer, 0, received.Count);

                // Matching is by substring, ignoring case, so any text containing a command path
                // triggers it, for example a JSON body that includes
                // "/commands/OpcUaServer/start".
                if (string.IsNullOrEmpty(receivedText))
                {
                    //Nachricht ist leer, wir machen hier nix
                }
                else if (receivedText.Contains("/commands/OpcUaServer/Start", StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        OpcUaHandler.StartServer();
                    }
                    catch (CryptographicException ex)
                    {
                        // Certificate failures get a translated prefix followed by the exception
                        // message only; other failures below publish the full exception text.
                        EventPublisher.Publish(new Infrastructure.Events.OpcUaErrorChangedEvent(new OpcUaServerError { ErrorMessage = TranslationService.Translate("CryptographicErrorCertificate") + ex.Message }));
                    }
                    catch(Exception ex)
                    {
                        EventPublisher.Publish(new Infrastructure.Events.OpcUaErrorChangedEvent(new OpcUaServerError { ErrorMessage = ex.ToString() }));
                    }
                }
                else if (receivedText.Contains("/commands/OpcUaServer/Stop", StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        OpcUaHandler.StopServer();
                    }
                    catch(Exception ex)
                    {
                        EventPublisher.Publish(new Infrastructure.Events.OpcUaErrorChangedEvent(new OpcUaServerError { ErrorMessage = ex.ToString() }));
                    }
                }
                else
                {
                }

                // The next receive is the last step of each pass, so the loop condition always
                // sees the most recent frame.
                received = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancelToken);
            }

            // Answers the client's close with the same status and description.
            await webSocket.CloseAsync(webSocket.CloseStatus.Value, webSocket.CloseStatusDescription, cancelToken);
        }
    
    }
}
