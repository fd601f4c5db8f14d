/*
 * Relays AST setting changes to WebSocket clients. Each AstSettingChangedEvent this consumer
 * receives has its changed AstSetting placed in a new message with a fixed MessageType, and that
 * message is passed to the injected hub's Broadcast.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Events;
using Norlerex.Pks.WebApi.EventHub.WebSockets;

namespace Norlerex.Pks.WebApi.EventHub.DomainEvents
{
    /// <summary>
    ///     Represents the hub for the AstSettingChangedEvents.
    /// </summary>
    public sealed class AstSettingChangedEventHub : IEventConsumer<AstSettingChangedEvent>
    {
        /// <summary>
        ///     Stores data for later usage
        /// </summary>
        private readonly IWebSocketHub WebSocketHub;

        /// <summary>
        ///     Initializes a new instance of <see cref="AstSettingChangedEventHub" />.
        /// </summary>
        public AstSettingChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        /// <summary>
        /// A fresh message is built for each event, so Content is never shared between broadcasts.
        /// A null ChangedItem simply becomes null Content.
        /// </summary>
        public void HandleEvent(AstSettingChangedEvent eventMessage)
        {
            var webSocketEvent = new AstSettingsChangedEventMessage();
            webSocketEvent.Content = eventMessage.ChangedItem;
            WebSocketHub.Broadcast<AstSettingsChangedEventMessage>(webSocketEvent);
        }

        public sealed class AstSettingsChangedEventMessage
        {
            /// <summary>
            /// Set by the initializer on every new message. Receivers use it to tell this payload
            /// apart from the other hubs' messages, whose values differ.
            /// </summary>
            public string MessageType { get; set; } = "/settings/astlink";

            public AstSetting Content { get; set; }
        }
    }
}
