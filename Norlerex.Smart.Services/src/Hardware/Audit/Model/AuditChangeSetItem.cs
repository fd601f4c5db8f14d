/*
 * Holds one changed parameter with its old and new value, both as strings.
 */
namespace Norlerex.Smart.Services.Hardware.Audit.Model;

public sealed class AuditChangeSetItem
{
    public string ParameterDescription { get; set; }
    public string OldValue { get; set; }
    public string NewValue { get; set; }
}
