/*
 * Forwards security setting changes to WebSocket clients. For each SecuritySettingsChangedEvent
 * received, the changed SecuritySettings go into a new message carrying a fixed MessageType, which
 * is passed to the injected hub's Broadcast.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Events;
using Norlerex.Pks.WebApi.EventHub.WebSockets;

namespace Norlerex.Pks.WebApi.EventHub.DomainEvents
{
    /// <summary>
    ///     Represents the hub for the SecuritySettingsChangedEvent
    /// </summary>
    public sealed class SecuritySettingsChangedEventHub : IEventConsumer<SecuritySettingsChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        /// <summary>
        ///     Initializes a new instance of <see cref="SecuritySettingsChangedEventHub" />.
        /// </summary>
        public SecuritySettingsChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        /// <summary>
        /// The generic argument selects this hub's nested message class rather than the
        /// general-settings class of the same name.
        /// </summary>
        public void HandleEvent(SecuritySettingsChangedEvent eventMessage)
        {
            var webSocketEvent = new SettingsChangedEventMessage();
            webSocketEvent.Content = eventMessage.ChangedItem;
            WebSocketHub.Broadcast<SettingsChangedEventMessage>(webSocketEvent);
        }

        public sealed class SettingsChangedEventMessage
        {
            /// <summary>
            /// Receivers tell security changes from general ones by this value, since the two
            /// message classes share a name.
            /// </summary>
            public string MessageType { get; set; } = "/settings/security";

            public SecuritySettings Content { get; set; }
        }
    }
}
