/*
 * Turns each general-settings change event into a WebSocket message and hands it to the hub, which
 * sends it to every registered client. The nested message class pairs a fixed type discriminator
 * with the changed setting, so a client can tell this payload from other broadcasts.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.Services.Websocket;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Events;
using Norlerex.Smart.WebApi.EventHub.WebSockets;

namespace Norlerex.Smart.WebApi.EventHub.DomainEvents
{
    public sealed class GeneralSettingsChangedEventHub : IEventConsumer<GeneralSettingsChangedEvent>
    {
        private readonly IWebSocketHub WebSocketHub;

        public GeneralSettingsChangedEventHub(IWebSocketHub webSocketHub)
        { 
            WebSocketHub = webSocketHub;
        }

        public void HandleEvent(GeneralSettingsChangedEvent eventMessage)
        {
            var message = new SettingsChangedEventMessage();
            message.Content = eventMessage.ChangedItem;

            WebSocketHub.Broadcast(message);
        }

        public sealed class SettingsChangedEventMessage
        {
            /// <summary>
            /// Serialized next to Content, so clients can route the message by its type. The
            /// default comes from the shared general-settings discriminator.
            /// </summary>
            public string MessageType { get; set; } = HubDiscriminators.GeneralSettings;

            public GeneralSetting Content { get; set; }
        }
    }
}
