using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model
{
    public class WebhookSetting
    {
        /// <summary>
        /// Indicates whether the server should send events to this webhook.
        /// </summary>
        [Required]
        public bool IsActive { get; set; }

        /// <summary>
        /// The URL to which the payloads will be delivered.
        /// </summary>
        [Required]
        public string PayloadUrl { get; set; }

        /// <summary>
        /// Allow self-signed certificates. Newer versions of Norlerex devices use self-signed certificates for their own web server.
        /// If this setting is not activated, the webhook may no longer be reachable after a firmware update.
        /// This can be reset on the device to restore functionality.
        /// </summary>
        [Required]
        public bool TrustSelfSignedCertificates { get; set; }

        /// <summary>
        /// Credentials to be used when contacting the webhook target.
        /// </summary>
        public WebhooksSecret Secret { get; set; }


        /// <summary>
        /// A list of events to be sent to the webhook target
        /// </summary>
        public List<EventsForWebhooks> SelectionOfEvents { get; set; }

        /// <summary>
        /// Only the three plain flags and the URL are included; Secret and the event list are left
        /// out.
        /// </summary>
        public override string ToString()
        {
            var result = $"IsActive: {IsActive};";
            result += $"PayloadUrl: {PayloadUrl};";
            result += $"TrustSelfSignedCertificates: {TrustSelfSignedCertificates};";
            return result;
        }
    }


    /// <summary>
    /// One of the secret properties is mandatory.
    /// </summary>
    public class WebhooksSecret
    {
        /// <summary>
        /// Username to attempt to use authentication with the webhook target endpoint.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password to attempt to use authentication with the webhook target endpoint.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Authentication token to attempt to use authentication with the webhook target endpoint.
        /// </summary>
        public string ApiToken { get; set; }

        /// <summary>
        /// The output contains the password and token in plain text.
        /// </summary>
        public override string ToString()
        {
            return $"Username: {Username};Password: {Password};ApiToken: {ApiToken};";
        }
    }
}
