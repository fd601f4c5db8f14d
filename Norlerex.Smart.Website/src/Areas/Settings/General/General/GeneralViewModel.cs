/*
 * Form model for the general settings, carrying the chosen language, device name and logging
 * setting with the option lists for the dropdowns and the audit button. The parameterless
 * constructor, which model binding also uses, sets empty option lists and the audit button. The
 * GeneralSetting constructor chains to it and then copies the saved values. ToGeneralSetting maps
 * the three values back and leaves the option lists behind.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.Settings.General.General
{
    public sealed class GeneralViewModel
    {
        public GeneralViewModel()
        {
            SelectableLanguages = new List<SelectListItem>();
            SelectableLoggingSettingsValues = new List<SelectListItem>();
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
        }

        public IEnumerable<SelectListItem> SelectableLoggingSettingsValues { get; set; }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        public GeneralViewModel(GeneralSetting generalSetting) : this()
        {
            // SystemLanguage maps to SelectedLanguage, the only field whose name differs between
            // the two types.
            SelectedLanguage = generalSetting.SystemLanguage;
            DeviceName = generalSetting.DeviceName;
            LoggingSetting = generalSetting.LoggingSetting;
        }

        public IEnumerable<SelectListItem> SelectableLanguages { get; set; }

        [LocalizedDisplayName("GeneralSelectedLanguage")]
        public string SelectedLanguage { get; set; }

        [LocalizedDisplayName("GeneralDeviceName")]
        public string DeviceName { get; set; }

        [LocalizedDisplayName("GeneralLoggingSetting")]
        public LoggingSetting LoggingSetting { get; set; }

        public GeneralSetting ToGeneralSetting()
        {
            return new GeneralSetting()
            {
                SystemLanguage = SelectedLanguage,
                DeviceName = DeviceName,
                LoggingSetting = LoggingSetting
            };
        }
    }
}
