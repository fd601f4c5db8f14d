namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage.Events;

/// <summary>
/// Will be recognized by client application, so that changes to the database
/// will update all clients
/// </summary>
public sealed class SystemMessagesChangedEvent(PossibleSystemMessageDb changedItem)
{
  public PossibleSystemMessageDb ChangedItem { get; } = changedItem;
}
