/*
 * Mutable data holder for one audit entry: a timestamp, user name and action, with the items
 * changed under it in Changes.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Smart.Services.Hardware.Audit.Model;

public sealed class AuditChangeSet
{
    public DateTime Timestamp { get; set; }
    public string UserName { get; set; }
    public string Action { get; set; }
    public IEnumerable<AuditChangeSetItem> Changes { get; set; }
}
