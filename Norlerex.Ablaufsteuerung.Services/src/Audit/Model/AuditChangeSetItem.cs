/*
 * One changed parameter: its description, with the old and new values as strings.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Audit.Model {
	public sealed class AuditChangeSetItem {
		public string ParameterDescription { get; set; }
		public string OldValue { get; set; }
		public string NewValue { get; set; }
	}
}
