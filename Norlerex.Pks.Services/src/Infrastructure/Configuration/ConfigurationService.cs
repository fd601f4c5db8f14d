/*
 * Builds backend addresses from one base URI read from configuration and exposes a few raw
 * configuration strings. The constructor reads four values once. Each address member then combines
 * ApiBaseUri with a fixed relative path on every access, so each access returns a new Uri.
 * Per-user addresses pass the user id through EscapeUserName, which makes it one path segment.
 * Relative resolution follows standard URI rules, so whether the base ends in a slash decides
 * whether its last segment is kept.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Globalization;

namespace Norlerex.Pks.Services.Infrastructure.Configuration
{
    /// <summary>
    /// Connects to the configuaration and provides api and server uri informations.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// The configuration
        /// </summary>
        private readonly IConfiguration Configuration;
        public Uri UsersSettingsUri => new Uri(this.ApiBaseUri, "settings/users");

        /// <summary>
        /// The user id is inserted into the path as one escaped segment. "admin" gives
        /// ".../settings/users/admin/CreateApiToken".
        /// </summary>
        public Uri CreateApiTokenForUserNameUri(string userName) => new Uri(this.ApiBaseUri, string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/CreateApiToken", EscapeUserName(userName)));

        /// <summary>
        /// This builds the same per-user path as the token address, ending in "ChangePassword". The
        /// user id is inserted as one escaped segment.
        /// </summary>
        public Uri ChangePasswordUri(string userName) => new Uri(this.ApiBaseUri, string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/ChangePassword", EscapeUserName(userName)));
        /// <summary>
        /// Builds the same escaped per-user path with no suffix, so "admin" gives
        /// ".../settings/users/admin". A null id is formatted as empty text, giving
        /// ".../settings/users/", which is the collection address with a trailing slash.
        /// </summary>
        public Uri DeleteUserWithUserNameUri(string userName) => new Uri(this.ApiBaseUri, string.Format(CultureInfo.InvariantCulture, "settings/users/{0}", EscapeUserName(userName)));

        /// <summary>
        /// Makes a user id usable as a single path segment. Null passes through unchanged. "." and
        /// ".." are refused because URI resolution would collapse them and move the request up the
        /// path: ".." in the password address would give ".../settings/ChangePassword". Everything
        /// else is percent-escaped, so "a b/c" becomes "a%20b%2Fc" and cannot add segments.
        /// </summary>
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
        public Uri UserAuthenticationUri => new Uri(this.ApiBaseUri, "Internal/userauthentification");
        /// <summary>
        /// The audit addresses below all sit under "audits/", and two of them sit under
        /// "audits/industry40/".
        /// </summary>
        public Uri AuditBarcodes => new Uri(this.ApiBaseUri, "audits/barcode");
        public Uri AuditGeneralSettingsUri => new Uri(ApiBaseUri, "audits/generalsettings");
        public Uri AuditSequenceSettingsUri => new Uri(ApiBaseUri, "audits/sequencesettings");
        public Uri AuditUserSettingsUri => new Uri(ApiBaseUri, "audits/usersettings");
        public Uri AuditAstSettingsUri => new Uri(ApiBaseUri, "audits/astsettings");
        public Uri AuditSecuritySettingsUri => new Uri(ApiBaseUri, "audits/securitysettings");
        public Uri AuditDateTimeSettingsUri => new Uri(ApiBaseUri, "audits/datetimesettings");
        public Uri AuditMqttSettingsUri => new Uri(ApiBaseUri, "audits/industry40/mqttsettings");
        public Uri AuditSequences => new Uri(ApiBaseUri, "audits/sequences");
        /// <summary>
        /// This path ends in "astsetting", which is distinct from the "astsettings" of
        /// AuditAstSettingsUri, so the two properties address different resources.
        /// </summary>
        public Uri AuditAstSettings => new Uri(ApiBaseUri, "audits/astsetting");
        public Uri AuditNetwork => new Uri(this.ApiBaseUri, "audits/networksettings");
        public Uri AuditWebhookSettingsUri => new Uri(ApiBaseUri, "audits/industry40/webhooksettings");
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService" /> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public ConfigurationService(IConfiguration configuration)
        {
            Configuration = configuration;
            // For a missing key the IConfiguration indexer returns null and new Uri(null) throws
            // ArgumentNullException. A value that is not an absolute URI throws
            // UriFormatException. Construction therefore fails at once for either base address.
            ApiBaseUri = new Uri(configuration["Data:ApiBaseUrl"]);
            ServerBaseUri = new Uri(configuration["Data:ServerBasePath"]);
            // These two values are kept as raw strings and not parsed, so a missing key leaves
            // them null instead of failing.
            ApiVersionUri = configuration["Data:ApiVersionUrl"];
            ReactJavascriptVersion = configuration["Data:ReactJavascriptVersion"];
        }

        /// <summary>
        /// Gets the server base URI.
        /// </summary>
        /// <value>
        /// The server base URI.
        /// </value>
        public Uri ServerBaseUri { get; }

        /// <summary>
        /// Gets the API base URI.
        /// </summary>
        /// <value>
        /// The API base URI.
        /// </value>
        public Uri ApiBaseUri { get; }

        /// <summary>
        /// Gets the API version URI.
        /// </summary>
        /// <value>
        /// The API version URI.
        /// </value>
        public string ApiVersionUri { get; }

        /// <summary>
        /// Gets the react javascript version.
        /// </summary>
        public string ReactJavascriptVersion { get; }

        /// <summary>
        /// This value and ServiceEmail are fixed text and are not read from configuration.
        /// </summary>
        public string ServicePhoneNumber => "+00 0000 / 000 - 000";

        public string ServiceEmail => "service@vendor.example";

        public Uri DashboardUri => new Uri(ApiBaseUri, "dashboard");

        public Uri AvailableLanguages => new Uri(ApiBaseUri, "internal/availablelanguages");

        /// <summary>
        /// This is the only path here that ends in a slash, so the resolved address keeps it:
        /// ".../service/backup/".
        /// </summary>
        public Uri BackupAllAvailableFilesUri => new Uri(ApiBaseUri, "service/backup/");

        public Uri BackupDownloadUri => new Uri(ApiBaseUri, "service/backup/download");

        public Uri RestoreBackupUri => new Uri(ApiBaseUri, "service/backup/upload");


        public Uri KeyValueStorageUri => new Uri(ApiBaseUri, "internal/keyvaluestorage");

        public Uri ActivatableModulesUri => new Uri(ApiBaseUri, "internal/activatablemodules");

        public Uri ActivationUri => new Uri(ApiBaseUri, "internal/activation");

        public Uri DeActivationUri => new Uri(ApiBaseUri, "internal/deactivation");

        /// <summary>
        /// This address sits under "internal/", while the matching status address is under
        /// "settings/"; SoftwareUpdateService and SoftwareUpdateStatusService use these two.
        /// </summary>
        public Uri SoftwareUpdateUri => new Uri(ApiBaseUri, "internal/softwareupdate");
        public Uri CreateNewWebSocketToken => new Uri(ApiBaseUri, "internal/websocketauth/generate");

        public Uri TypePlateUrl => new Uri(ApiBaseUri, "internal/typeplate");

        /// <summary>
        /// The five LED addresses share the "internal/ledsondevice/" prefix and differ only in the
        /// final action segment.
        /// </summary>
        public Uri SetReadyUri => new Uri(ApiBaseUri, "internal/ledsondevice/setready");
        public Uri RemoveReadyUri => new Uri(ApiBaseUri, "internal/ledsondevice/removeready");
        public Uri SetIoUri => new Uri(ApiBaseUri, "internal/ledsondevice/setio");
        public Uri SetNioUri => new Uri(ApiBaseUri, "internal/ledsondevice/setnio");
        public Uri RemoveIoAndNioUri => new Uri(ApiBaseUri, "internal/ledsondevice/removeioandnio");
        public Uri FinalValuesUri => new Uri(ApiBaseUri, "processdata/finalvalues");

        /// <summary>
        /// The id is appended with default int formatting, so 42 gives
        /// ".../processdata/finalvalues/42", a child of FinalValuesUri.
        /// </summary>
        public Uri DownloadFinalFileUri(int finalValueIdentifier)
        {
            return new Uri(ApiBaseUri, "processdata/finalvalues/" + finalValueIdentifier);
        }

        public Uri SequencesUri => new Uri(ApiBaseUri, "sequences");

        public Uri SequencesLastKnownPositionUri => new Uri(ApiBaseUri, "teaching/lastKnownPosition");

        /// <summary>
        /// Builds the same address as SequencesUriDetailsDelete, so 7 gives ".../sequences/7".
        /// </summary>
        public Uri SequencesUriDetails(int sequenceId)
        {
            return new Uri(ApiBaseUri, "sequences/" + sequenceId);
        }

        /// <summary>
        /// The id follows a "copy" segment, so 7 gives ".../sequences/copy/7".
        /// </summary>
        public Uri SequencesUriCopy(int sequenceId)
        {
            return new Uri(ApiBaseUri, "sequences/copy/" + sequenceId);
        }

        /// <summary>
        /// A "Get" segment comes before the id, so 7 gives ".../sequences/Get/7", a different path
        /// from SequencesUriDetails.
        /// </summary>
        public Uri SequencesUriDetailsWitoutImages(int sequenceId)
        {
            return new Uri(ApiBaseUri, "sequences/Get/" + sequenceId);
        }

        public Uri SequencesUriDetailsDelete(int sequenceId)
        {
            return new Uri(ApiBaseUri, "sequences/" + sequenceId);
        }

        /// <summary>
        /// This is a method even though it takes no argument, so it is called rather than read like
        /// the properties.
        /// </summary>
        public Uri SequencesUriForImageUpdate()
        {
            return new Uri(ApiBaseUri, "sequences/AppendImage");
        }

        public Uri ManualsUri => new Uri(ApiBaseUri, "service/manuals");

        public Uri DiagnosticSettingsUri => new Uri(ApiBaseUri, "internal/diagnostic");

        public Uri HardwareMonitorUri => new Uri(ApiBaseUri, "service/hardwaremonitor");

        public Uri InternalHardwareMonitorUri => new Uri(ApiBaseUri, "internal/hardwaremonitor");


        /// <summary>
        /// Settings addresses follow, mostly under "settings/", with MQTT and webhook nested under
        /// "settings/industry40/". DefaultSettingsUri is the exception, under "service/".
        /// </summary>
        public Uri SecuritySettingsUri => new Uri(ApiBaseUri, "settings/security");
        public Uri MqttSettingsUrl => new Uri(ApiBaseUri, "settings/industry40/mqtt");

        public Uri GeneralSettingsUri => new Uri(ApiBaseUri, "settings/general");

        public Uri DateTimeSettingsUri => new Uri(ApiBaseUri, "settings/datetime");

        public Uri NetworkSettingsUri => new Uri(ApiBaseUri, "settings/network");

        public Uri FieldbusSettingsUri => new Uri(ApiBaseUri, "settings/fieldbus");

        public Uri SoftwareUpdateStatusUri => new Uri(ApiBaseUri, "settings/softwareupdatestatus");

        public Uri DefaultSettingsUri => new Uri(ApiBaseUri, "service/defaultsettings");

        public Uri SequenceSettingsUri => new Uri(ApiBaseUri, "settings/sequences");

        public Uri BarcodeSettingsUri => new Uri(ApiBaseUri, "settings/barcode");

        public Uri AstSettingsUrl => new Uri(ApiBaseUri, "settings/astlink");

        public Uri WebhookSettingsUri => new Uri(ApiBaseUri, "settings/industry40/webhook");

        /// <summary>
        /// System overview addresses follow; SystemDataService and SystemMessagesService build on
        /// SystemDataUri, SystemMessagesUri and AllPossibleSystemMessages.
        /// </summary>
        public Uri ToolDataUri => new Uri(ApiBaseUri, "systemoverview/tooldata");

        public Uri ToolStateUri => new Uri(ApiBaseUri, "systemoverview/toolstate");

        public Uri SystemDataUri => new Uri(ApiBaseUri, "systemoverview/systemdata");

        public Uri SystemStateUri => new Uri(ApiBaseUri, "systemoverview/systemstate");

        public Uri SystemMessagesUri => new Uri(ApiBaseUri, "systemoverview/systemmessages");

        public Uri AllPossibleSystemMessages => new Uri(ApiBaseUri, "systemoverview/allpossiblesystemmessages");
    }
}
