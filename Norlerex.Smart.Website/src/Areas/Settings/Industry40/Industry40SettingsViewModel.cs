/*
 * Model for the Industry40 page: the audit button built in the constructor, whether the module is
 * activated, false by default, and the tab to open, 0 by default.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Smart.Website.Areas.Settings.Industry40
{
    public sealed class Industry40SettingsViewModel
    {
        public Industry40SettingsViewModel()
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
        }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        public bool IsIndustry40ModuleActivated { get; set; }
        public int TabNumber { get; set; }
    }
}
