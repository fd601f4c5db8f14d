/*
 * HTTPS and access-control settings. The two access flags are required, while the certificate and
 * its password are optional strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model
{
    public class SecuritySettings
    {
        public string HttpsCertificate { get; set; }
        [Required]
        public bool AllowHttpRequests { get; set; }
        [Required]
        public bool AllowNetworkRequestsFromWan { get; set; }
        public string HttpsPassword { get; set; }

    }
}
