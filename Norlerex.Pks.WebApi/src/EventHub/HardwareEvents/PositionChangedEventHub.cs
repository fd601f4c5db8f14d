/*
 * Streams position changes to WebSocket clients. Callers hand each WorldPosition straight to
 * HandleEvent, because no event-consumer interface is implemented. HandleEvent wraps the position
 * with a fixed MessageType and broadcasts it through the injected hub.
 */
using Norlerex.Pks.WebApi.EventHub.WebSockets;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.WebApi.EventHub.HardwareEvents
{
    /// <summary>
    ///     Represents the hub for the PositionChangedEvent
    /// </summary>
    public sealed class PositionChangedEventHub
    {
        /// <summary>
        ///     Stores data for later usage
        /// </summary>
        private readonly IWebSocketHub WebSocketHub;
        public PositionChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(WorldPosition worldPosition)
        {
            // Each position gets its own message object, so Content is never shared between
            // broadcasts.
            var eventMessage = new PositionChangedEventMessage() { Content = worldPosition };
            WebSocketHub.Broadcast<PositionChangedEventMessage>(eventMessage);
        }

        public sealed class PositionChangedEventMessage
        {
            public string MessageType { get; set; } = "/events/positionchanged";

            public WorldPosition Content { get; set; }
        }
    }
}
