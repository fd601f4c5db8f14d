/*
 * Hub contract for registering, removing and broadcasting to web sockets.
 */
using Norlerex.Pks.WebApi.EventHub.WebSockets.WebSocketAbstraction;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.EventHub.WebSockets
{
    public interface IWebSocketHub
    {
        void Register(IWebSocket socket);

        Task BroadcastProcessInformation(object payload);

        Task Broadcast(object payload);

        /// <summary>
        /// Default method boxes the payload and forwards it to Broadcast(object), which
        /// implementers must supply.
        /// </summary>
        Task Broadcast<T>(T payload) => Broadcast((object)payload);

        void Remove(IWebSocket socket);
    }
}
