/*
 * Forwards each OPC UA server error change to all WebSocket clients. The event's changed item is
 * wrapped in a message that carries a fixed type string and is then broadcast through the hub.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;
using Norlerex.Smart.WebApi.EventHub.WebSockets;
using Norlerex.Smart.WebApi.Infrastructure.Events;

namespace Norlerex.Smart.WebApi.EventHub.DomainEvents
{
    public sealed class OpcUaErrorChangedEventHub : IEventConsumer<OpcUaErrorChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        public OpcUaErrorChangedEventHub(IWebSocketHub webSocketHub)
        { 
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(OpcUaErrorChangedEvent eventMessage)
        {
            var message = new OpcUaErrorChangedEventMessage();
            message.Content = eventMessage.ChangedItem;

            WebSocketHub.Broadcast(message);
        }

        public sealed class OpcUaErrorChangedEventMessage
        {
            /// <summary>
            /// Clients route on this value. It is a literal here, not a shared discriminator
            /// constant, so any rename has to be matched on the client side.
            /// </summary>
            public string MessageType { get; set; } = "/events/OpcUaServerError";

            public OpcUaServerError Content { get; set; }
        }
    }
}
