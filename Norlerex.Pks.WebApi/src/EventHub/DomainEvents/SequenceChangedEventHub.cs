/*
 * Pushes sequence create, edit and delete notices to WebSocket clients. Unlike the settings hubs,
 * it implements no event-consumer interface, so callers invoke HandleEvent directly with a
 * ChangedItem they have built. That item becomes the Content of a message with a fixed MessageType
 * and is broadcast through the injected hub.
 */
using Norlerex.Pks.WebApi.EventHub.WebSockets;

namespace Norlerex.Pks.WebApi.EventHub.DomainEvents
{
    /// <summary>
    ///     Represents the hub for sequence changed events.
    /// </summary>
    public class SequenceChangedEventHub
    {
        /// <summary>
        ///     Stores data for later usage
        /// </summary>
        private readonly IWebSocketHub WebSocketHub;

        /// <summary>
        ///     Initializes a new instance of <see cref="SequenceChangedEventHub" />.
        /// </summary>
        public SequenceChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        /// <summary>
        /// The given item is wrapped without any checks, so a null argument produces a message with
        /// null Content.
        /// </summary>
        public void HandleEvent(ChangedItem eventMessage)
        {
            var webSocketEvent = new SequenceChangedEvent();
            webSocketEvent.Content = eventMessage;
            WebSocketHub.Broadcast<SequenceChangedEvent>(webSocketEvent);
        }

        public sealed class SequenceChangedEvent
        {
            public string MessageType { get; set; } = "/sequences";

            public ChangedItem Content { get; set; }
        }

        public sealed class ChangedItem
        {
            /// <summary>
            /// Every property is set from the constructor, so an item always states which action it
            /// reports alongside its sequence numbers and product name.
            /// </summary>
            public ChangedItem(ActionType action, int sequenceIdentifier, int sequenceNumber, string productName)
            {
                Action = action;
                SequenceIdentifier = sequenceIdentifier;
                SequenceNumber = sequenceNumber;
                ProductName = productName;
            }

            public ActionType Action { get; set; }

            public int SequenceIdentifier { get; set; }

            public int SequenceNumber { get; set; }

            public string ProductName { get; set; }
            /// <summary>
            /// Nested in ChangedItem, so callers write ChangedItem.ActionType. Action names which
            /// of these three changes the other properties describe.
            /// </summary>
            public enum ActionType { Create, Edit, Delete };
        }
    }
}
