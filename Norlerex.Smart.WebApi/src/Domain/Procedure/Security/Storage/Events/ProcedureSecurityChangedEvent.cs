/*
 * Carries the settings object just saved by SaveProcedureSecurity to subscribers of the event
 * publisher.
 */
using Norlerex.Core.Base.Crosscutting.Events;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Events;

public sealed class ProcedureSecurityChangedEvent 
{
    public ProcedureSecurityChangedEvent(ProcedureSecurityDb changedItem)
    {
        ChangedItem = changedItem;
    }

    public ProcedureSecurityDb ChangedItem { get; }
}
