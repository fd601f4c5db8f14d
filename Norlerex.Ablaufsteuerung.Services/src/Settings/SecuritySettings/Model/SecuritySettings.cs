/*
 * Plain data for security settings: an HTTPS certificate string, HTTP and WAN request flags, and
 * an SSL password string.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.SecuritySettings.Model
{
    public sealed class SecuritySettings
    {
        public string HttpsCertificate { get; set; }

        public bool AllowHttpRequests { get; set; }

        public bool AllowNetworkRequestsFromWan { get; set; }

        public string SslPassword { get; set; }
    }
}
