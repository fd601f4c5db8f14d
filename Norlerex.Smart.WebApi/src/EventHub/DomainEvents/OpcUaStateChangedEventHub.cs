/*
 * Forwards each OPC UA state-info change to all WebSocket clients. The event's changed item is
 * wrapped in a message with a fixed type string and passed to the hub's broadcast.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.WebApi.EventHub.WebSockets;
using Norlerex.Smart.WebApi.Infrastructure.Events;

namespace Norlerex.Smart.WebApi.EventHub.DomainEvents
{
    public sealed class OpcUaStateChangedEventHub : IEventConsumer<OpcUaStateInfoChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        public OpcUaStateChangedEventHub(IWebSocketHub webSocketHub)
        { 
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(OpcUaStateInfoChangedEvent eventMessage)
        {
            var message = new OpcUaStateChangedEventMessage();
            message.Content = eventMessage.ChangedItem;

            WebSocketHub.Broadcast(message);
        }

        public sealed class OpcUaStateChangedEventMessage
        {
            /// <summary>
            /// A literal type string that clients match on. It is kept separate from the
            /// OpcUaServerError value so the two event kinds stay distinguishable.
            /// </summary>
            public string MessageType { get; set; } = "/events/OpcUaStateInfo";

            public OpcUaStateInfo Content { get; set; }
        }
    }
}
