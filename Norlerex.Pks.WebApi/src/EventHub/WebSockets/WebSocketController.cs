/*
 * Accepts WebSocket connections on the API root, keeps each one registered in the hub while it is
 * open, and turns text commands from the client into calls on the process handlers or into
 * published events. Get accepts and registers the socket, then hands it to ProcessWebSocket, which
 * reads and dispatches messages until the client sends a close frame and then answers that close.
 * Get then waits for the socket to reach the Closed state before its finally block removes the
 * socket from the hub.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.EventHub.WebSockets
{
    public sealed class WebSocketController : Controller
    {
        /// <summary>
        /// Get adds each accepted socket here and removes it again when its connection ends.
        /// </summary>
        private readonly IWebSocketHub WebSocketHub;
        private readonly ReleasePart ReleasePart;
        private readonly PositionDetectionAst PositionDetection;
        /// <summary>
        /// Receives the Success and Failed replies of the message dialog commands.
        /// </summary>
        private readonly ProcessingMessageDisplay MessageDialogIsDisplayed;
        private readonly IAsyncEventPublisher EventPublisher;

        public WebSocketController(IWebSocketHub webSocketHub, ReleasePart releasePart, PositionDetectionAst positionDetection, ProcessingMessageDisplay messageDialogIsDisplayed, IAsyncEventPublisher eventPublisher)
        {
            this.WebSocketHub = webSocketHub;
            ReleasePart = releasePart;
            PositionDetection = positionDetection;
            MessageDialogIsDisplayed = messageDialogIsDisplayed;
            EventPublisher = eventPublisher;
        }


        [Route("/api/v1.0/")]
        public async Task Get()
        {
            try
            {
                HttpContext context = ControllerContext.HttpContext;
                bool isSocketRequest = context.WebSockets.IsWebSocketRequest;

                // Plain HTTP requests to this route get status 400 and no socket.
                if (isSocketRequest)
                {
                    WebSocket webSocket = await context.WebSockets.AcceptWebSocketAsync();
                    WebSocketAbstraction.WebSocketAdapter webSocketAdapter = new WebSocketAbstraction.WebSocketAdapter(webSocket);
                    WebSocketHub.Register(webSocketAdapter);

                    try
                    {
                        await ProcessWebSocket(webSocket);

                        // ProcessWebSocket has already answered the close by now. Polling once a
                        // second until the state is Closed keeps the socket in the hub until the
                        // close handshake has finished.
                        do
                        {
                            await Task.Delay(1000);
                        }
                        while (webSocket.State != WebSocketState.Closed);
                    }
                    finally
                    {
                        WebSocketHub.Remove(webSocketAdapter);
                    }
                }
                else
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                }
            }
            catch { }
        }

        /// <summary>
        /// Each ReceiveAsync fills the same 1024-byte buffer, and only received.Count bytes are
        /// decoded, so leftover bytes from an earlier, longer message are not read.
        /// </summary>
        public async Task ProcessWebSocket(WebSocket webSocket)
        {
            // A new default token can never be cancelled, so this first receive waits just like
            // the later ones that pass CancellationToken.None.
            CancellationToken cancelToken = new CancellationToken();
            byte[] buffer = new byte[1024];
            WebSocketReceiveResult received = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancelToken);

            // CloseStatus is set once a close frame has been received, which ends the loop.
            // Ordinary messages leave it null.
            while (!webSocket.CloseStatus.HasValue)
            {
                string text = Encoding.UTF8.GetString(buffer, 0, received.Count);

                // Empty text is skipped with no action. The branches below are tried in order, and
                // the first match wins.
                if (string.IsNullOrEmpty(text))
                {
                }
                else if (text.Contains("/commands/ReleasePart", StringComparison.InvariantCultureIgnoreCase))
                {
                    await ReleasePart.HandleEvent();
                }
                else if (text.Contains("/commands/MessageIsCurrentlyShown/Success", StringComparison.InvariantCultureIgnoreCase))
                {
                    await MessageDialogIsDisplayed.ProcessSuccess();
                }
                else if (text.Contains("/commands/MessageIsCurrentlyShown/Failed", StringComparison.InvariantCultureIgnoreCase))
                {
                    await MessageDialogIsDisplayed.ProcessFailure();
                }
                else if (text.Contains("/commands/MessageIsCurrentlyShown", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Reached only for texts without the Success or Failed suffix. A text such as
                    // "/commands/MessageIsCurrentlyShown/Success" also contains this shorter path,
                    // but the earlier branch catches it first.
                    await PositionDetection.MessageIsShown();
                }
                else if (text.Contains("/commands/BarcodeIsScanned", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Removes the prefix regardless of case and trims whitespace, so
                    // "/commands/BarcodeIsScanned/ 4711 " becomes "4711". Any text before the
                    // prefix stays in the barcode.
                    string barcode = text.Replace("/commands/BarcodeIsScanned/", "", StringComparison.OrdinalIgnoreCase).Trim();
                    await EventPublisher.Publish(new BarcodeIsScanned(barcode));
                }
                else if (OperatingSystem.IsWindows() && text.Contains("/commands/Tightening/Io"))
                {
                    // Only on Windows, and with a case-sensitive match, this command publishes a
                    // screwdriving start event. It then waits one second and publishes the
                    // finished event with WasIo set to true.
                    await EventPublisher.Publish(new WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start.AstScrewdrivingStartEvent());
                    Thread.Sleep(1000);
                    await EventPublisher.Publish(new WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished.AstScrewdrivingFinishedEvent()
                    {
                        WasIo = true
                    });
                }
                else if (OperatingSystem.IsWindows() && text.Contains("/commands/Tightening/Nio"))
                {
                    // Same sequence as the Io command, but the finished event has WasIo set to
                    // false.
                    await EventPublisher.Publish(new WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start.AstScrewdrivingStartEvent());
                    Thread.Sleep(1000);
                    await EventPublisher.Publish(new WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished.AstScrewdrivingFinishedEvent()
                    {
                        WasIo = false
                    });
                }

                // Reading at the end of the loop lets the while test see a close frame before that
                // frame is handled as text.
                received = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
            }
            // Answers the client's close with the status and description the client sent.
            await webSocket.CloseAsync(webSocket.CloseStatus.Value, webSocket.CloseStatusDescription, CancellationToken.None);
        }
    }
}
