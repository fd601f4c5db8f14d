/*
 * Wraps a framework WebSocket behind the IWebSocket interface, forwarding State and SendAsync
 * unchanged, so the hub can hold and send to sockets through an abstraction.
 */
using System.Net.WebSockets;

namespace Norlerex.Smart.WebApi.EventHub.WebSockets.WebSocketAbstraction
{
    public sealed class WebSocketAdapter : IWebSocket
    {
        private readonly WebSocket WebSocket;

        public WebSocketAdapter(WebSocket webSocket)
        {
            WebSocket = webSocket;
        }

        public WebSocketState State => WebSocket.State;

        public Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken)
        {
            return WebSocket.SendAsync(buffer, messageType, endOfMessage, cancellationToken);
        } 
    }
}
