/*
 * Event object holding the changed OpcUaServerError, set once in the constructor and exposed
 * through ChangedItem.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Events;

using Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;

public sealed class OpcUaErrorChangedEvent
{
    public OpcUaErrorChangedEvent(OpcUaServerError serverError)
    {
        ChangedItem = serverError;
    }

    public OpcUaServerError ChangedItem { get; }
}
