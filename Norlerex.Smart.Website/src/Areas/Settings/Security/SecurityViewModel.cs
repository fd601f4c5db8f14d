/*
 * Binds the security settings form. The settings-based constructor chains to the parameterless
 * one, so the select list and the audit button are set first, and then copies three stored values.
 * ToSecuritySetting maps the same three values back and leaves the certificate for the caller to
 * supply.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.Settings.Security
{
    public sealed class SecurityViewModel
    {
        public SecurityViewModel()
        {
            // Starts as an empty list rather than null; the controller replaces it with the
            // boolean items.
            SelectableBooleanValues = new List<SelectListItem>();

            ShowAuditButtonInfo = new ModalIconButtonInfo(
                content: "AuditModalButtonLabel",
                buttonType: ButtonType.Info,
                iconName: "",
                dataTarget: "AuditModal");

        }

        public SecurityViewModel(SecuritySettings securitySetting) : this()
        {
            SelectedAllowHttpValue = securitySetting.AllowHttpRequests;
            SelectedAllowAccessFromWideAreaNetwork = securitySetting.AllowNetworkRequestsFromWan;
            HttpsPassword = securitySetting.HttpsPassword;
        }

        public IEnumerable<SelectListItem> SelectableBooleanValues { get; set; }

        [LocalizedDisplayName("SecurityAllowHttp")]
        public bool SelectedAllowHttpValue { get; set; }

        [LocalizedDisplayName("AllowAccessFromWideAreaNetwork")]
        public bool SelectedAllowAccessFromWideAreaNetwork { get; set; }

        [DataType(DataType.Password)]
        [LocalizedDisplayName("SecurityCertificatePassword")]
        public string HttpsPassword { get; set; }

        [LocalizedDisplayName("SettingsSecurityEditViewSelectSSLCertificate")]
        public bool SelectSslCertificate { get; set; }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        /// <summary>
        /// Set by the controller from the module service rather than from SecuritySettings, and not
        /// mapped back on save.
        /// </summary>
        public bool IsSecurityAndTrackingActivated { get; set; }

        /// <summary>
        /// HttpsCertificate is not set here; SecurityController.Edit fills it from the upload or
        /// from the stored settings before saving.
        /// </summary>
        public SecuritySettings ToSecuritySetting()
        {
            return new SecuritySettings
            {
                AllowHttpRequests = SelectedAllowHttpValue,
                AllowNetworkRequestsFromWan = SelectedAllowAccessFromWideAreaNetwork,
                HttpsPassword = HttpsPassword
            };
        }
    }
}
