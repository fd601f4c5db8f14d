/*
 * One audit entry: a timestamp and user name shared by a sequence of parameter changes.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Audit.Model {
	public sealed class AuditChangeSet {
		public DateTime Timestamp { get; set; }
		public string UserName { get; set; }

		public IEnumerable<AuditChangeSetItem> Changes { get; set; }
	}
}
