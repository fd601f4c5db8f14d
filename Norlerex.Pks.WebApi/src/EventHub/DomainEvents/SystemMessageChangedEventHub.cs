/*
 * Announces new system messages to WebSocket clients. Each SystemMessagesChangedEvent received
 * becomes a message whose Content is the changed PossibleSystemMessage and whose MessageType is
 * fixed, and it is broadcast through the injected hub. MqttSender consumes the same event type.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage.Events;
using Norlerex.Pks.WebApi.EventHub.WebSockets;

namespace Norlerex.Pks.WebApi.EventHub.DomainEvents
{
    /// <summary>
    ///     Represents the hub for the SystemMessagesChangedEvents.
    /// </summary>
    public sealed class SystemMessageChangedEventHub : IEventConsumer<SystemMessagesChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        /// <summary>
        ///     Initializes a new instance of <see cref="SystemMessageChangedEventHub" />.
        /// </summary>
        public SystemMessageChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(SystemMessagesChangedEvent eventMessage)
        {
            var webSocketEvent = new SystemMessagesChangedEventMessage();
            webSocketEvent.Content = eventMessage.ChangedItem;
            // The broadcast type is inferred from the argument; this matches naming it explicitly,
            // as the other hubs do.
            WebSocketHub.Broadcast(webSocketEvent);
        }

        public sealed class SystemMessagesChangedEventMessage
        {
            public string MessageType { get; set; } = "/events/newsystemmessage";

            public PossibleSystemMessage Content { get; set; }
        }
    }
}
