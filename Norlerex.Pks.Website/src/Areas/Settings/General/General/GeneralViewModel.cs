/*
 * Holds the general settings form: the selected system language, the device name, the language
 * choices and the audit modal button. It converts to and from GeneralSetting, and a
 * FluentValidation validator checks the device name.
 */
using System.Collections.Generic;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Areas.Settings.General.General
{
    public sealed class GeneralViewModel
    {
        public GeneralViewModel()
        {
            SelectableLanguages = new List<SelectListItem>();
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
        }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        /// <summary>
        /// Chains to the parameterless constructor so the language list and the audit button exist
        /// before the stored values are copied in.
        /// </summary>
        public GeneralViewModel(GeneralSetting generalSetting) : this()
        {
            SelectedLanguage = generalSetting.SystemLanguage;
            DeviceName = generalSetting.DeviceName;
        }

        public IEnumerable<SelectListItem> SelectableLanguages { get; set; }

        [LocalizedDisplayName("GeneralSelectedLanguage")]
        public string SelectedLanguage { get; set; }

        [LocalizedDisplayName("GeneralDeviceName")]
        public string DeviceName { get; set; }

        /// <summary>
        /// Only the language and the device name travel back; the selectable list and the button
        /// stay in the view model.
        /// </summary>
        public GeneralSetting ToGeneralSetting()
        {
            return new GeneralSetting
            {
                SystemLanguage = SelectedLanguage,
                DeviceName = DeviceName
            };
        }
    }

    public sealed class GeneralViewModelValidator : AbstractValidator<GeneralViewModel>
    {
        public GeneralViewModelValidator()
        {
            // The device name must be non-empty and no longer than
            // GeneralSetting.MaxLengthDeviceName; SelectedLanguage has no rule here.
            RuleFor(x => x.DeviceName)
                .NotEmpty()
                .MaximumLength(GeneralSetting.MaxLengthDeviceName);
        }
    }
}
