/*
 * Forwards general setting changes to WebSocket clients. Each GeneralSettingsChangedEvent
 * delivered to this consumer has its changed GeneralSetting placed in a new message with a fixed
 * MessageType, which is then handed to the injected hub's Broadcast.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Pks.WebApi.EventHub.WebSockets;

namespace Norlerex.Pks.WebApi.EventHub.DomainEvents
{
    /// <summary>
    ///     Represents the hub for the AdvancedGeneralSettingsChangedEvent
    /// </summary>
    public sealed class GeneralSettingsChangedEventHub : IEventConsumer<GeneralSettingsChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        /// <summary>
        ///     Initializes a new instance of <see cref="GeneralSettingsChangedEventHub" />.
        /// </summary>
        public GeneralSettingsChangedEventHub(IWebSocketHub webSocketHub)
        {
            WebSocketHub = webSocketHub;
        }

        /// <summary>
        /// One message is built per event, and the generic argument fixes the broadcast type to the
        /// nested class declared below.
        /// </summary>
        public void HandleEvent(GeneralSettingsChangedEvent eventMessage)
        {
            var webSocketEvent = new SettingsChangedEventMessage();
            webSocketEvent.Content = eventMessage.ChangedItem;
            WebSocketHub.Broadcast<SettingsChangedEventMessage>(webSocketEvent);
        }

        /// <summary>
        /// Being nested, this is a distinct type from the same-named class in
        /// SecuritySettingsChangedEventHub; the two differ in MessageType and Content type.
        /// </summary>
        public sealed class SettingsChangedEventMessage
        {
            public string MessageType { get; set; } = "/settings/general";

            public GeneralSetting Content { get; set; }
        }
    }
}
