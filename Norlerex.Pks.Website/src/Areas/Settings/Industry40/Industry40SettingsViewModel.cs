/*
 * Holds the data for the Industry 4.0 settings page: whether the module is activated, which tab to
 * open, and the audit button. The button is set up in the constructor and targets the "AuditModal"
 * dialog.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40
{
    public sealed class Industry40SettingsViewModel
    {
        public Industry40SettingsViewModel()
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo(content: "AuditModalButtonLabel", buttonType: ButtonType.Info, iconName: string.Empty, dataTarget: "AuditModal");
        }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        public bool IsIndustry40ModuleActivated { get; set; }

        public int TabNumber { get; set; }
    }
}
