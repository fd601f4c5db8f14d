/*
 * Minimal socket abstraction exposing only the state and the send call, with the same signatures
 * as those members of System.Net.WebSockets.WebSocket.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.EventHub.WebSockets.WebSocketAbstraction
{
    public interface IWebSocket
    {
        WebSocketState State { get; }

        Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken);
    }
}
