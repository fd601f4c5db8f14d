/*
 * Forwards each security-settings change to all WebSocket clients. The changed item goes into a
 * message tagged with the shared security-settings discriminator, and the hub serializes and
 * broadcasts it.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.Services.Websocket;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Events;
using Norlerex.Smart.WebApi.EventHub.WebSockets;

namespace Norlerex.Smart.WebApi.EventHub.DomainEvents
{
    public sealed class SecuritySettingsChangedEventHub : IEventConsumer<SecuritySettingsChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        public SecuritySettingsChangedEventHub(IWebSocketHub webSocketHub)
        { 
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(SecuritySettingsChangedEvent eventMessage)
        {
            var message = new SettingsChangedEventMessage();
            message.Content = eventMessage.ChangedItem;

            WebSocketHub.Broadcast(message);
        }

        /// <summary>
        /// Has the same name as the nested class in the general-settings hub, but its Content is
        /// typed as SecuritySettings. Nesting keeps the two classes apart.
        /// </summary>
        public sealed class SettingsChangedEventMessage
        {
            /// <summary>
            /// The discriminator is the only field that lets clients tell this message from the
            /// general-settings one.
            /// </summary>
            public string MessageType { get; set; } = HubDiscriminators.SecuritySettings;

            public SecuritySettings Content { get; set; }
        }
    }
}
