/*
 * Holds one changed parameter, with its old and new values kept as strings.
 */
namespace Norlerex.Pks.Services.Hardware.Audit.Model
{
    public sealed class AuditChangeSetItem
    {
        public string ParameterDescription { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
