using Norlerex.Smart.Services.Hardware.Internal.Security.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

namespace Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model
{
    /// <summary>
    /// Holds all relevant informations about the current security settings.
    /// <see cref="IConfigurationService.SecuritySettingsUri" />.
    /// </summary>
    public class SecuritySettings
    {
        /// <summary>
        /// Gets or sets the https certificate file path.
        /// </summary>
        /// <value>The https certificate.</value>
        public string HttpsCertificate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow the system http access.
        /// Together with the WAN and https certificate this will be a parameter for starting the website.
        /// <see cref="ISecurityService" />
        /// </summary>
        /// <value><c>true</c> if [allow HTTP requests]; otherwise, <c>false</c>.</value>
        public bool AllowHttpRequests { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force the system
        /// to allow network request from WAN or LAN.
        /// Together with the HTTP and https certificate this will be a parameter for starting the website.
        /// <see cref="ISecurityService" />
        /// </summary>
        /// <value><c>true</c> for open to WAN and HTTP; <c>false</c> if system will be only accessed via LAN and https.</value>
        public bool AllowNetworkRequestsFromWan { get; set; }

        /// <summary>
        /// Stores the https password if the given https certificate
        /// file will need a password.
        /// Together with the WAN and HTTP this will be a parameter for starting the website.
        /// <see cref="ISecurityService" />
        /// </summary>
        public string HttpsPassword { get; set; }

    }
}
