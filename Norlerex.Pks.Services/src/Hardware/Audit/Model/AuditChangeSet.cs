/*
 * Holds one audited event: its time, the user and action, and the per-parameter changes.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Pks.Services.Hardware.Audit.Model
{
    public sealed class AuditChangeSet
    {
        public DateTime Timestamp { get; set; }
        public string UserName { get; set; }
        public string Action { get; set; }
        public IEnumerable<AuditChangeSetItem> Changes { get; set; }
    }
}
