/*
 * Page copy of one audited parameter change. It holds the description plus the old and new value
 * as strings, filled field by field from the service's AuditChangeSetItem.
 */
using Norlerex.Pks.Services.Hardware.Audit.Model;

namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
    public sealed class ChangeSetItemViewModel
    {
        public string ParameterDescription { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }

        public static ChangeSetItemViewModel ToViewModel(AuditChangeSetItem auditChangeSetItem) =>
            new ChangeSetItemViewModel
            {
                ParameterDescription = auditChangeSetItem.ParameterDescription,
                OldValue = auditChangeSetItem.OldValue,
                NewValue = auditChangeSetItem.NewValue
            };
    }
}
