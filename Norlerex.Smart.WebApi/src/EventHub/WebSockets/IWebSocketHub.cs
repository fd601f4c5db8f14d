/*
 * Keeps a set of registered sockets and sends a payload to them, either serialized first or as a
 * ready-made string.
 */
using Norlerex.Smart.WebApi.EventHub.WebSockets.WebSocketAbstraction;

namespace Norlerex.Smart.WebApi.EventHub.WebSockets;

public interface IWebSocketHub
{
    void Register(IWebSocket socket);
    Task Broadcast(object payload);
    Task BroadcastWithoutSerialize(string payloadString);
    void Remove(IWebSocket socket);
}
