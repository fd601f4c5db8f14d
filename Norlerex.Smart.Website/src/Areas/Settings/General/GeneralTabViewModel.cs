/*
 * Model for the general settings tab frame: the audit button built in the constructor, and the
 * number of the tab to open, 0 unless set.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Smart.Website.Areas.Settings.General
{
    public sealed class GeneralTabViewModel
    {
        public GeneralTabViewModel()
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
        }
        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }
        public int TabNumber { get; set; }
    }
}
