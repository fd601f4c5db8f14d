/*
 * Narrows a framework WebSocket to its State and to SendAsync, which takes the same parameters as
 * the framework method.
 */
using System.Net.WebSockets;
using WebSocket = System.Net.WebSockets.WebSocket;

namespace Norlerex.Smart.WebApi.EventHub.WebSockets.WebSocketAbstraction;

public interface IWebSocket
{
    WebSocketState State { get;  }

    Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken);
}
