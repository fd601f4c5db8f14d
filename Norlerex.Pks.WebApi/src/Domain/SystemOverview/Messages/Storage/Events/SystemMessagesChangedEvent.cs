/*
 * Carries one changed stored system message; ChangedItem has only a getter.
 */
namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage.Events
{
    public sealed class SystemMessagesChangedEvent
    {
        public PossibleSystemMessageDb ChangedItem { get; }

        public SystemMessagesChangedEvent(PossibleSystemMessageDb changedItem)
        {
            ChangedItem = changedItem;
        }
    }
}
