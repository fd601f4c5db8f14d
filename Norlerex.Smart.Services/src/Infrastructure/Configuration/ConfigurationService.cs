using System;
using System.Globalization;
using Microsoft.Extensions.Configuration;

namespace Norlerex.Smart.Services.Infrastructure.Configuration
{
    /// <inheritdoc />
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Well-known Keys from the configuration container.
        /// </summary>
        private readonly IConfiguration Configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService" /> class.
        /// </summary>
        /// <param name="configuration">The configuration service. On high level to give description of needed configuration settings.</param>
        public ConfigurationService(IConfiguration configuration)
        {
            // The constructor reads every value once, so configuration changes after startup are
            // not seen by this instance.
            Configuration = configuration;

            //now read values
            ApiBaseUri = new Uri(configuration["Data:ApiBaseUrl"]);
            // new Uri throws ArgumentNullException when the key is missing and UriFormatException
            // when the value is not an absolute URI, so a bad setting stops construction rather
            // than failing on a later request.
            ServerBaseUri = new Uri(configuration["Data:ServerBasePath"]);
            // These two are kept as raw strings and are not checked here; they are null when the
            // key is absent.
            ApiVersionUri = configuration["Data:ApiVersionUrl"];
            ReactJavascriptVersion = configuration["Data:ReactJavascriptVersion"];
            
            // The default applies only when the key is absent. A value that cannot be converted to
            // int throws instead of falling back to the default.
            ApiHttpPort = configuration.GetSection("Data").GetValue<int>("ApiHttpPort", 8081);
            ApiHttpsPort = configuration.GetSection("Data").GetValue<int>("ApiHttpsPort", 8082);
            
            // The website ports are read separately from the API ports, so the site and the REST
            // API can listen on different ports.
            WebsiteHttpPort = configuration.GetSection("Data").GetValue<int>("WebsiteHttpPort", 80);
            WebsiteHttpsPort = configuration.GetSection("Data").GetValue<int>("WebsiteHttpsPort", 443);
        }
        
        public Uri UsersSettingsUri => new Uri(ApiBaseUri, "settings/users");

        /// <summary>
        /// Provides the uri to create random token for a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>The created Uri.</returns>
        public Uri CreateApiTokenForUserNameUri(string userName) => new Uri(ApiBaseUri,
            string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/CreateApiToken", EscapeUserName(userName)));

        /// <summary>
        /// Provides the uri to change the password to a specific user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>The created Uri.</returns>
        public Uri ChangePasswordUri(string userName) => new Uri(ApiBaseUri,
            string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/ChangePassword", EscapeUserName(userName)));

        /// <summary>
        /// Provides the uri to delete a specific user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>The created Uri.</returns>
        public Uri DeleteUserWithUserNameUri(string userName) => new Uri(ApiBaseUri,
            string.Format(CultureInfo.InvariantCulture, "settings/users/{0}", EscapeUserName(userName)));

        private static string EscapeUserName(string userName)
        {
            if (userName == null)
            {
                return userName;
            }

            if (userName == "." || userName == "..")
            {
                throw new ArgumentException("The user name is not a valid path segment.", nameof(userName));
            }

            return Uri.EscapeDataString(userName);
        }

        /// <summary>
        /// Returns the uri for the creation of a new login token.
        /// </summary>
        public Uri UserAuthenticationUri => new Uri(ApiBaseUri, "Internal/userauthentification");
        
        /// <summary>
        /// Audit general settings model Uri
        /// </summary>
        public Uri AuditGeneralSettingsUri => new Uri(ApiBaseUri, "audits/generalsettings");
        
        /// <summary>
        /// Audit user settings model  Uri
        /// </summary>
        public Uri AuditUserSettingsUri => new Uri(ApiBaseUri, "audits/usersettings");
        
        /// <summary>
        /// Audit security settings model Uri
        /// </summary>
        public Uri AuditSecuritySettingsUri => new Uri(ApiBaseUri, "audits/securitysettings");
        
        /// <summary>
        /// Audit date time settings model Uri
        /// </summary>
        public Uri AuditDateTimeSettingsUri => new Uri(ApiBaseUri, "audits/datetimesettings");
        
        /// <summary>
        /// Audit network settings Uri
        /// </summary>
        public Uri AuditNetwork => new Uri(ApiBaseUri, "audits/networksettings");

        /// <summary>
        /// Audit procedure security Uri
        /// </summary>
        public Uri AuditProcedureSecurityUrl => new Uri(ApiBaseUri, "audits/ProcedureSecurity");

        /// <summary>
        /// Each property builds a new Uri on every access, so callers may keep the result without
        /// it changing underneath them.
        /// </summary>
        public Uri AuditProcedureSettingsUrl => new Uri(ApiBaseUri, "audits/ProcedureSetting");
        
        /// <summary>
        /// Returns the base Uri to the API of the current Norlerex.Smart.
        /// E.g. https://localhost:62354/Norlerex.Smart/REST/v1.1/
        /// </summary>
        public Uri ServerBaseUri { get; }
        
        /// <summary>
        /// Returns the base API Url of the current Norlerex.Smart.
        /// E.g. https://localhost:62354/Norlerex.Smart/REST/v1.1/
        /// </summary>
        public Uri ApiBaseUri { get; }

        /// <summary>
        /// Returns the current api version
        /// </summary>
        public string ApiVersionUri { get; }

        /// <summary>
        /// Returns the current react version
        /// </summary>
        public string ReactJavascriptVersion { get; }

        /// <summary>
        /// Gets the port for Http calls of the rest-api.
        /// </summary>
        public int ApiHttpPort { get; }

        /// <summary>
        /// Gets the port for Https calls of the rest-api.
        /// </summary>
        public int ApiHttpsPort { get; }

        /// <summary>
        /// Gets the port for Http calls of the website.
        /// </summary>
        public int WebsiteHttpPort { get; }

        /// <summary>
        /// Gets the port for Https calls of the website.
        /// </summary>
        public int WebsiteHttpsPort { get; }
        
        /// <summary>
        /// Gets the service phone number.
        /// </summary>
        public string ServicePhoneNumber => "+00 0000 / 000 - 000";

        /// <summary>
        /// Gets the service email.
        /// </summary>
        public string ServiceEmail => "service@vendor.example";

        /// <summary>
        /// Gets the company name.
        /// </summary>
        public string CompanyName => "EXAMPLE MANUFACTURING GMBH";

        /// <summary>
        /// Gets the company location and street.
        /// </summary>
        public string CompanyLocation => "Example Street 1";

        /// <summary>
        /// Gets the company post code and city.
        /// </summary>
        public string CompanyPostcode => "D-00000 Example City";

        /// <summary>
        /// Gets the url of the documentation website.
        /// </summary>
        public string DocumentationWebsiteUrl => "https://documentation.example/";
        
        /// <summary>
        /// Gets the url of the dashboard.
        /// </summary>
        public Uri DashboardUri => new Uri(ApiBaseUri, "dashboard");

        /// <summary>
        /// Gets the available languages uri.
        /// </summary>
        public Uri AvailableLanguages => new Uri(ApiBaseUri, "internal/availablelanguages");
        
        /// <summary>
        /// Gets the uri to all available backups.
        /// </summary>
        public Uri BackupAllAvailableFilesUri => new Uri(ApiBaseUri, "service/backup/");

        /// <summary>
        /// Gets the uri to download a backup.
        /// </summary>
        public Uri BackupDownloadUri => new Uri(ApiBaseUri, "service/backup/download");

        /// <summary>
        /// Gets the uri to restore the backup.
        /// </summary>
        public Uri RestoreBackupUri => new Uri(ApiBaseUri, "service/backup/upload");
        
        /// <summary>
        /// Returns the uri of the <see cref="Norlerex.Smart.Services.Hardware.Service.KeyValueStorage.Model.WebsiteKeyValueStorage"/>
        /// </summary>
        public Uri KeyValueStorageUri => new Uri(ApiBaseUri, "internal/keyvaluestorage");
        
        /// <summary>
        /// Returns the uri to the demo licence <see cref="DemoLicence"/>
        /// </summary>
        public Uri DemoLicence => new Uri(ApiBaseUri, "internal/demo");

        /// <summary>
        /// Returns the Uri with the available package activations
        /// <see cref="ActivatableModulesUri"/>
        /// </summary>
        public Uri ActivatableModulesUri => new Uri(ApiBaseUri, "internal/activatablemodules");

        /// <summary>
        /// Returns the activation uri
        /// <see cref="ActivationUri"/>
        /// </summary>
        public Uri ActivationUri => new Uri(ApiBaseUri, "internal/activation");

        /// <summary>
        /// Returns the deactivation uri
        /// <see cref="DeActivationUri"/>
        /// </summary>
        public Uri DeActivationUri => new Uri(ApiBaseUri, "internal/deactivation");

        /// <summary>
        /// Gets the software update uri.
        /// </summary>
        public Uri SoftwareUpdateUri => new Uri(ApiBaseUri, "internal/softwareupdate");

        /// <summary>
        /// Like the other address properties, this resolves against ApiBaseUri and relies on its
        /// trailing slash.
        /// </summary>
        public Uri CreateNewWebSocketToken => new Uri(ApiBaseUri, "internal/websocketauth/generate");
        
        public Uri ProcedureSettingsUri => new Uri(ApiBaseUri, "procedure/settings");

        public Uri ProcedureSecurityUri => new Uri(ApiBaseUri, "procedure/security");

        /// <summary>
        /// The device name is appended as given. A "/" inside it adds extra path segments, and
        /// characters like "?" or "#" start a query or fragment.
        /// </summary>
        public Uri DeleteProcedureDeviceWithDeviceNameUri(string deviceName) =>
            new Uri(ApiBaseUri, "procedure/device/" + deviceName);

        /// <summary>
        /// This path sits under "procedure/", so it shares the same base-path rule as the procedure
        /// settings addresses.
        /// </summary>
        public Uri OpcaUaStateInfoUri => new Uri(ApiBaseUri, "procedure/opcuaserver/stateinfo");


        public Uri OpcUaWebsocketEventPublishingUri => new Uri(ApiBaseUri, "procedure/opcuaclient/opcuaeventpublishing");
        
        /// <summary>
        /// Returns the manuals uri
        /// </summary>
        public Uri ManualsUri => new Uri(ApiBaseUri, "service/manuals");

        /// <summary>
        /// The diagnostic settings uri.
        /// </summary>
        public Uri DiagnosticSettingsUri => new Uri(ApiBaseUri, "internal/diagnostic");
        
        /// <summary>
        /// Returns the uri to get the hard disc device space.
        /// </summary>
        public Uri HardwareMonitorUri => new Uri(ApiBaseUri, "service/hardwaremonitor");
        
        /// <summary>
        /// Returns the uri to the <see cref="ISecuritySettingsService" /> settings.
        /// <see cref="Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model.SecuritySettings" />
        /// </summary>
        /// <value>The settings uri.</value>
        public Uri SecuritySettingsUri => new Uri(ApiBaseUri, "settings/security");
        
        /// <summary>
        /// Returns the uri to the general settings.
        /// <see cref="Norlerex.Smart.Services.Hardware.Internal.GeneralSettings.Model.GeneralSetting" />
        /// </summary>
        /// <value>The settings uri.</value>
        public Uri GeneralSettingsUri => new Uri(ApiBaseUri, "settings/general");
        
        /// <summary>
        /// A relative path without a trailing slash is appended as the final segment, for example
        /// ".../v1.1/settings/datetime".
        /// </summary>
        public Uri DateTimeSettingsUri => new Uri(ApiBaseUri, "settings/datetime");
        
        /// <summary>
        /// Returns the uri to the network settings.
        /// </summary>
        /// <value>The settings uri.</value>
        public Uri NetworkSettingsUri => new Uri(ApiBaseUri, "settings/network");
        

        /// <summary>
        /// Returns the uri to the <see cref="IFieldbusSettingsService" /> settings.
        /// <see cref="Norlerex.Smart.Services.Hardware.Internal.FieldBusSettings.Model.FieldbusSetting" />
        /// </summary>
        /// <value>The settings uri.</value>
        public Uri FieldbusSettingsUri => new Uri(ApiBaseUri, "settings/fieldbus");
        
        /// <summary>
        /// Gets the uri to the software update status.
        /// </summary>
        public Uri SoftwareUpdateStatusUri => new Uri(ApiBaseUri, "settings/softwareupdatestatus");
        
        /// <summary>
        /// Returns the uri for updating all user-saved settings to their default settings.
        /// </summary>
        public Uri DefaultSettingsUri => new Uri(ApiBaseUri, "service/defaultsettings");
        
        /// <summary>
        /// The system data uri.
        /// <see cref="Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.SystemDataService" />
        /// </summary>
        public Uri SystemDataUri => new Uri(ApiBaseUri, "systemoverview/systemdata");
        
        /// <summary>
        /// The system state uri.
        /// <see cref="Norlerex.Smart.Services.Hardware.SystemOverview.SystemState.ISystemStateService" />
        /// </summary>
        public Uri SystemStateUri => new Uri(ApiBaseUri, "systemoverview/systemstate");

        /// <summary>
        /// Returns the uri to get all available messages.
        /// </summary>
        public Uri SystemMessagesUri => new Uri(ApiBaseUri, "systemoverview/systemmessages");

        /// <summary>
        /// The all possible system messages uri used by <see cref="ISystemMessagesService.GetAllPossibleSystemMessages"/>
        /// </summary>
        public Uri AllPossibleSystemMessages => new Uri(ApiBaseUri, "internal/systemoverview/allpossiblesystemmessages");
    }
}
