/*
 * Request body naming a node and an event type filter for unsubscribing.
 */
namespace Norlerex.Smart.Website.Areas.Procedure.OverallView;

public sealed class SubscribePostModel
{
    public string NodeId { get; set; }

    public string EventTypeIdToFilter { get; set; }
}
