/*
 * View-side copy of one audited parameter change: its description plus the old and new values.
 * ToViewModel copies each field from the service item.
 */
using Norlerex.Smart.Services.Hardware.Audit.Model;

namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
    public sealed class ChangeSetItemViewModel
    {
        #region Properties

        public string ParameterDescription { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The strings are copied as references. A null argument throws NullReferenceException on
        /// the first property read.
        /// </summary>
        public static ChangeSetItemViewModel ToViewModel(AuditChangeSetItem auditChangeSetItem)
        {
            ChangeSetItemViewModel changeSetItemViewModel = new ChangeSetItemViewModel();
            changeSetItemViewModel.ParameterDescription = auditChangeSetItem.ParameterDescription;
            changeSetItemViewModel.OldValue = auditChangeSetItem.OldValue;
            changeSetItemViewModel.NewValue = auditChangeSetItem.NewValue;
            return changeSetItemViewModel;
        }

        #endregion
    }
}
