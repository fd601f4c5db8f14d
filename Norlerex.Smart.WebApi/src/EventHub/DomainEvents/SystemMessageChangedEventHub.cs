/*
 * Turns each SystemMessagesChangedEvent into a websocket message tagged '/events/newsystemmessage'
 * that carries the changed item, and hands it to IWebSocketHub.Broadcast.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage.Events;
using Norlerex.Smart.WebApi.EventHub.WebSockets;

namespace Norlerex.Smart.WebApi.EventHub.DomainEvents;


public sealed class SystemMessageChangedEventHub(IWebSocketHub webSocketHub) : IEventConsumer<SystemMessagesChangedEvent>
{

  private readonly IWebSocketHub WebSocketHub = webSocketHub;

  public void HandleEvent(SystemMessagesChangedEvent eventMessage)
  {
    var message = new SystemMessagesChangedEventMessage
    {
      Content = eventMessage.ChangedItem
    };

    WebSocketHub.Broadcast(message);
  }

  public sealed class SystemMessagesChangedEventMessage
  {
    /// <summary>
    /// Set by the initializer, so every new instance carries this type string unless it is
    /// overwritten.
    /// </summary>
    public string MessageType { get; set; } = "/events/newsystemmessage";
    /// <summary>
    /// Typed as the base PossibleSystemMessage; the handler stores the PossibleSystemMessageDb from
    /// the event here.
    /// </summary>
    public PossibleSystemMessage? Content { get; set; }


  }
}
