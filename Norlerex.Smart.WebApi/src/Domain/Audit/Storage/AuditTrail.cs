/*
 * Holds one audit row: one changed column of a table, its old and new value as text, the action,
 * the time and the user.
 */
namespace Norlerex.Smart.WebApi.Domain.Audit.Storage
{
    public sealed class AuditTrail
    {
        public int AuditTrailId { get; set; }
        public string Table { get; set; }
        public string Column { get; set; }
        public string Action { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public DateTime Date { get; set; }
        public string UserName { get; set; }
    }
}
