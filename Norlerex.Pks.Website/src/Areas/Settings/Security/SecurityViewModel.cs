/*
 * Carries the security settings between the form and the settings service. One constructor copies
 * the allow-HTTP, allow-WAN and password values from stored settings. ToSecuritySetting copies
 * them back into a new settings object. The certificate is not set here, so the controller fills
 * it.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using System.ComponentModel.DataAnnotations;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;

namespace Norlerex.Pks.Website.Areas.Settings.Security
{
    public sealed class SecurityViewModel
    {
        /// <summary>
        /// Starts the selectable list empty and sets up the audit modal button, so a model is
        /// usable even when no settings could be loaded.
        /// </summary>
        public SecurityViewModel()
        {
            SelectableBooleanValues = new List<SelectListItem>();
            ShowAuditButtonInfo = new ModalIconButtonInfo(
                "AuditModalButtonLabel",
                ButtonType.Info, "",
                "AuditModal"
            );
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the list and button are set before the
        /// stored values are copied.
        /// </summary>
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

        public bool IsSecurityAndTrackingActivated { get; set; }
        /// <summary>
        /// Leaves HttpsCertificate at its default; SelectSslCertificate and
        /// IsSecurityAndTrackingActivated are not transferred.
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
