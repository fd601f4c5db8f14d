/*
 * Carries the index of the tab to open on the general settings tab page and the audit modal button
 * shown there.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Pks.Website.Areas.Settings.General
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
