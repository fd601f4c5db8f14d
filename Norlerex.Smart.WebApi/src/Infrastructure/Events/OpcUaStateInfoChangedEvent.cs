/*
 * Event object holding the changed OpcUaStateInfo, set once in the constructor and exposed through
 * ChangedItem.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Events;

using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;

public sealed class OpcUaStateInfoChangedEvent
{
    public OpcUaStateInfoChangedEvent(OpcUaStateInfo stateInfo)
    {
        ChangedItem = stateInfo;
    }

    public OpcUaStateInfo ChangedItem { get; }
}
