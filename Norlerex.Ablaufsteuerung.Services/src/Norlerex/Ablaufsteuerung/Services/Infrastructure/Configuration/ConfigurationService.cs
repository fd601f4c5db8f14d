namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration
{
    using System;
    using System.Globalization;

    using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
    using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model;
    using Microsoft.Extensions.Configuration;

    /// <summary>
    ///     Represents an implementation of a ConfigurationService.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurationService" /> class.
        /// </summary>
        /// <param name="configuration">The configuration containing the required data.</param>
        public ConfigurationService(IConfiguration configuration)
        {
            this.ApiBaseUri = new Uri(configuration["Data:ApiBaseUrl"]);
            // Parsed the same way as ApiBaseUri, so the same null and format rules apply. This
            // address is only stored here and is not combined with any relative path in this
            // class.
            this.ServerBaseUri = new Uri(configuration["Data:ServerBasePath"]);
            // Kept as plain text rather than parsed. A missing key leaves it null and raises no
            // error at this point.
            this.ApiVersionUri = configuration["Data:ApiVersionUrl"];
            // Also plain text. It stays null when the key is absent.
            this.ApplicationVersion = configuration["Data:ApplicationVersion"];
        }

        /// <summary>
        ///     Gets the base <see cref="Uri" /> of server to communicate with. (SignalR)
        /// </summary>
        public Uri ServerBaseUri { get; }

        /// <summary>
        ///     Gets the base <see cref="Uri" /> of server api to communicate with. (Rest)
        /// </summary>
        public Uri ApiBaseUri { get; protected set; }

        /// <summary>
        ///     Gets the url of the api version controller to check its version.
        /// </summary>
        public string ApiVersionUri { get; }

        /// <summary>
        ///     Gets the current application version of the frontend.
        /// </summary>
        public string ApplicationVersion { get; }

        /// <summary>
        ///     Gets the URI to the users settings for all users.
        /// </summary>
        public Uri UsersSettingsUri => new Uri(this.ApiBaseUri, "settings/users");

        /// <summary>
        ///     Gets a createApiTokenForUserNameUri for a given user name.
        /// </summary>
        /// <param name="userName">A 0-23 char user name.</param>
        /// <returns>A <see cref="Uri" /> to create an API token for a given user.</returns>
        public Uri CreateApiTokenForUserNameUri(string userName)
        {
            // The user name goes into the path as one escaped segment. An empty name yields
            // "settings/users//CreateApiToken". A null name formats as an empty string, because
            // string.Format writes nothing for null arguments.
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/CreateApiToken", EscapeUserName(userName)));
        }

        /// <summary>
        ///     Gets a changePasswordUri for a given user name.
        /// </summary>
        /// <param name="userName">A 0-23 char user name.</param>
        /// <returns>A <see cref="Uri" /> to change a password for a given user.</returns>
        public Uri ChangePasswordUri(string userName)
        {
            // Built the same way as the token address, with the same escaped insertion. For
            // example, user "op1" gives "settings/users/op1/ChangePassword" under the base path.
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "settings/users/{0}/ChangePassword", EscapeUserName(userName)));
        }

        /// <summary>
        ///     Gets a deleteUserWithUserNameUri for a given user name.
        /// </summary>
        /// <param name="userName">A 0-23 char user name.</param>
        /// <returns>A <see cref="Uri" /> to delete a user for a given user.</returns>
        public Uri DeleteUserWithUserNameUri(string userName)
        {
            // The result is the single-user address, "settings/users/{name}". An empty name gives
            // "settings/users/", which addresses the users collection itself rather than one user.
            return new Uri(this.ApiBaseUri, string.Format(CultureInfo.InvariantCulture, "settings/users/{0}", EscapeUserName(userName)));
        }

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
        ///     Gets the URI to authenticate on a given user.
        /// </summary>
        public Uri UserAuthenticationUri => new Uri(this.ApiBaseUri, "Internal/userauthentification");

        /// <summary>
        ///     Gets the URI to the audit trail for general settings.
        /// </summary>
        public Uri AuditGeneralSettingsUri => new Uri(this.ApiBaseUri, "audits/generalsettings");

        /// <summary>
        ///     Gets the URI to the audit trail for documentation settings.
        /// </summary>
        public Uri AuditDocumentationSettingsUri => new Uri(this.ApiBaseUri, "audits/documentationsettings");

        /// <summary>
        ///     Gets the URI to the audit trail for user settings.
        /// </summary>
        public Uri AuditUserSettingsUri => new Uri(this.ApiBaseUri, "audits/usersettings");

        /// <summary>
        ///     Gets the URI to the audit trail for screw driving sequences.
        /// </summary>
        public Uri AuditScrewdrivingSequencesUri => new Uri(this.ApiBaseUri, "audits/screwdrivingsequences");

        /// <summary>
        ///     Gets the URI to the audit trail for security settings.
        /// </summary>
        public Uri AuditSecuritySettingsUri => new Uri(this.ApiBaseUri, "audits/securitysettings");

        /// <summary>
        ///     Gets the URI to the audit trail for date time settings.
        /// </summary>
        public Uri AuditDateTimeSettingsUri => new Uri(this.ApiBaseUri, "audits/datetimesettings");

        /// <summary>
        ///     Gets the URI to the audit trail for the users passwords.
        /// </summary>
        public Uri AuditUserPasswordUri => new Uri(this.ApiBaseUri, "audits/userpassword");

        /// <summary>
        ///     Gets the URI to the audit trail for the industry40 settings.
        /// </summary>
        public Uri AuditIndustry40 => new Uri(this.ApiBaseUri, "audits/industry40");

        /// <summary>
        ///     Gets the URI to the audit trail for the fieldbus settings.
        /// </summary>
        public Uri AuditFieldbus => new Uri(this.ApiBaseUri, "audits/fieldbus");

        /// <summary>
        ///     Gets a uri to request the audit trail for a screw driving sequence with a sequence id.
        /// </summary>
        /// <param name="sequenceid">A valid sequence number.</param>
        /// <returns>A <see cref="Uri" /> to access the audit trail for a screw driving sequence.</returns>
        public Uri AuditScrewdrivingSequenceUri(int sequenceid)
        {
            // The invariant culture keeps the number in plain ASCII digits, with no group
            // separators, whatever the current culture is. For example, 12 gives
            // "audits/screwdrivingsequences/12". Negative ids are formatted with a leading "-".
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "audits/screwdrivingsequences/{0}", sequenceid));
        }

        /// <summary>
        ///     Gets the URI to the audit trail for the analog sensor settings.
        /// </summary>
        public Uri AuditAnalogSensorSettingsUri => new Uri(this.ApiBaseUri, "audits/analogsensorsettings");

        /// <summary>
        ///     Gets the URI to the audit trail for the scanner settings.
        /// </summary>
        public Uri AuditScannerSettings => new Uri(this.ApiBaseUri, "audits/scannersettings");

        /// <summary>
        ///     Gets the URI to the audit trail for the offset gear settings.
        /// </summary>
        public Uri AuditOffsetGearSettings => new Uri(this.ApiBaseUri, "audits/offsetgearsettings");

        /// <summary>
        ///     Gets the URI to the audit trail for the tool settings.
        /// </summary>
        public Uri AuditToolSettingsUri => new Uri(this.ApiBaseUri, "audits/toolsettings");

        /// <summary>
        ///     Gets the URI to the dashboard overview.
        /// </summary>
        public Uri DashboardUri => new Uri(this.ApiBaseUri, "dashboard");

        /// <summary>
        ///     Gets the URI to request the available languages of the program.
        /// </summary>
        public Uri AvailableLanguages => new Uri(this.ApiBaseUri, "internal/availablelanguages");

        /// <summary>
        ///     Gets the phone number of the service center.
        /// </summary>
        public string ServicePhoneNumber => "+00 0000 / 000 - 000";

        /// <summary>
        ///     Gets the e-mail address of the service center.
        /// </summary>
        public string ServiceEmail => "service@vendor.example";

        /// <summary>
        ///     Gets the URI to request the downloadable file for the system image.
        /// </summary>
        public Uri SystemImageDownloadUri => new Uri(this.ApiBaseUri, "systemimage/download");

        /// <summary>
        ///     Gets the URI to request all available backup files for a specific system image.
        /// </summary>
        public Uri SystemImageAllAvailableBackupFilesUri => new Uri(this.ApiBaseUri, "systemimage/allimages");

        /// <summary>
        ///     Gets the URI to request all available backup that were created by the user.
        /// </summary>
        public Uri BackupAllAvailableFilesUri => new Uri(this.ApiBaseUri, "backup/backups");

        /// <summary>
        ///     Gets the URI to request a backup to download.
        /// </summary>
        public Uri BackupDownloadUri => new Uri(this.ApiBaseUri, "backup/download");

        /// <summary>
        ///     Gets the URI to restore a backup.
        /// </summary>
        public Uri RestoreBackupUri => new Uri(this.ApiBaseUri, "backup/upload");

        /// <summary>
        ///     Gets the URI for the device information.
        /// </summary>
        public Uri DeviceInformationUri => new Uri(this.ApiBaseUri, "internal/deviceinformation");

        /// <summary>
        ///     Gets the URI to request the key value storage.
        /// </summary>
        public Uri KeyValueStorageUri => new Uri(this.ApiBaseUri, "internal/keyvaluestorage");

        /// <summary>
        ///     Gets the URI to request that activatable modules are available.
        /// </summary>
        public Uri ActivatableModulesUri => new Uri(this.ApiBaseUri, "internal/activatablemodules");

        /// <summary>
        ///     Gets the URI to request activation.
        /// </summary>
        public Uri ActivationUri => new Uri(this.ApiBaseUri, "internal/activation");

        /// <summary>
        ///     Gets the URI to request deactivation.
        /// </summary>
        public Uri DeActivationUri => new Uri(this.ApiBaseUri, "internal/deactivation");

        /// <summary>
        ///     Gets the URI to request a tool settings over the internal api.
        /// </summary>
        public Uri ToolSettingsInternalUri => new Uri(this.ApiBaseUri, "internal/tool");

        /// <summary>
        ///     Gets the URI to request the websiteconnects page content.
        /// </summary>
        public Uri WebsiteConnectsUri => new Uri(this.ApiBaseUri, "internal/websiteconnects");

        /// <summary>
        ///     Gets the URI to request the tool type plate data.
        /// </summary>
        public Uri ToolTypePlateDataUri => new Uri(this.ApiBaseUri, "internal/tooltypeplatedata");

        /// <summary>
        ///     Gets the URI to request the Controller to restart.
        /// </summary>
        public Uri InternalRestartUri => new Uri(this.ApiBaseUri, "internal/restart");

        /// <summary>
        ///     Gets the URI to request the software update status.
        /// </summary>
        public Uri SoftwareUpdateStatusUri => new Uri(this.ApiBaseUri, "internal/softwareupdatestatus");

        /// <summary>
        ///     Gets the URI to request a software update.
        /// </summary>
        public Uri SoftwareUpdateUri => new Uri(this.ApiBaseUri, "internal/softwareupdate");

        /// <summary>
        ///     Gets the URI to start a idle current calibration.
        /// </summary>
        public Uri LeerlaufstromabgleichStartUri => new Uri(this.ApiBaseUri, "internal/leerlaufstromabgleich/start");

        /// <summary>
        ///     Gets the URI to request the current calibration status.
        /// </summary>
        public Uri LeerlaufstromabgleichStatusUri => new Uri(this.ApiBaseUri, "internal/leerlaufstromabgleich/status");

        /// <summary>
        ///     Gets the URI to request the idle current calibration result.
        /// </summary>
        public Uri LeerlaufstromabgleichResultUri => new Uri(this.ApiBaseUri, "internal/leerlaufstromabgleich/result");

        /// <summary>
        ///     Gets the URI to reset the current idle calibration.
        /// </summary>
        public Uri LeerlaufstromabgleichResetUri => new Uri(this.ApiBaseUri, "internal/leerlaufstromabgleich/reset");

        /// <summary>
        ///     Gets the URI to manage the JPC programs.
        /// </summary>
        public Uri InternalLogicProgramsUri => new Uri(this.ApiBaseUri, "internal/processcontrol/programs");

        /// <summary>
        ///     Gets the URI to validate a JPC sequence.
        /// </summary>
        public Uri InternalLogicSequenceValidationUri =>
            new Uri(this.ApiBaseUri, "internal/processcontrol/sequencevalidation");

        /// <summary>
        ///     Gets the URI to request the available JPC templates.
        /// </summary>
        public Uri InternalLogicAvailableTemplatesUri =>
            new Uri(this.ApiBaseUri, "internal/processcontrol/availabletemplates");

        /// <summary>
        ///     Gets the URI to request the available JPC inputs and outputs.
        /// </summary>
        public Uri InternalLogicInputsOutputsUri =>
            new Uri(this.ApiBaseUri, "internal/processcontrol/inputsoutputs");

        /// <summary>
        ///     Gets the URI to request Jpc current programs.
        /// </summary>
        public Uri InternalLogicCurrentProgramsUri => new Uri(this.ApiBaseUri, "internal/processcontrol");

        /// <summary>
        ///     Gets the URI to delete the sequence for a specific programId.
        /// </summary>
        /// <param name="sequenceId">The id of the jpc sequence to delete.</param>
        /// <returns>The <see cref="Uri" /> to delete the specific sequence.</returns>
        public Uri InternalLogicSequenceDeleteUri(string sequenceId)
        {
            // The sequence id is inserted as raw text, so "/" or "?" in it changes the path or the
            // query. A null id gives "internal/processcontrol/", which is the current-programs
            // address.
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "internal/processcontrol/{0}", sequenceId));
        }

        /// <summary>
        ///     Gets the URI to request the final values.
        /// </summary>
        public Uri FinalValuesUri => new Uri(this.ApiBaseUri, "processdata/finalvalues");

        /// <summary>
        ///     Gets the URI to request the latest final value.
        /// </summary>
        public Uri LatestFinalValueUri => new Uri(this.ApiBaseUri, "processdata/latestfinalvalueobject");

        /// <summary>
        ///     Gets the URI to request the measurements.
        /// </summary>
        public Uri MeasurementsUri => new Uri(this.ApiBaseUri, "processdata/measurements");

        /// <summary>
        ///     Gets the URI to delete the screw driving sequence for a specific programId.
        /// </summary>
        /// <param name="programId">A valid program number.</param>
        /// <returns>The <see cref="Uri" /> to delete the specific screw driving sequence.</returns>
        public Uri ScrewdrivingSequenceDeleteUri(int programId)
        {
            // The id is formatted invariantly, as in the audit address. For example, program 3
            // gives "screwdrivingsequences/3".
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "screwdrivingsequences/{0}", programId));
        }

        /// <summary>
        ///     Gets the URI to request, save or update the screw driving sequence.
        /// </summary>
        public Uri ScrewdrivingSequencesUri => new Uri(this.ApiBaseUri, "screwdrivingsequences");

        /// <summary>
        ///     Gets the URI for the parameter definitions for a step type.
        /// </summary>
        /// <param name="stepType">The <see cref="StepType" /> to get the definitions for.</param>
        /// <param name="units">The units of the definitions to get messageId and unit part.</param>
        /// <returns>The URI.</returns>
        public Uri ScrewdrivingSequencesParameterDefinitionsForStepTypeUri(StepType stepType, string units)
        {
            // The step type appears in the path as its enum name. The units are appended as a
            // query value without escaping, so "&", "#" or spaces in them alter or cut the query.
            // Null units give "?units=" with an empty value.
            return new Uri(
                this.ApiBaseUri,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "screwdrivingsequences/parameterdefinitions/{0}?units={1}",
                    stepType.ToString(),
                    units));
        }

        /// <summary>
        ///     Gets the URI to request unused sequence numbers.
        /// </summary>
        public Uri ScrewdrivingSequencesUnusedSequenceNumbersUri =>
            new Uri(this.ApiBaseUri, "screwdrivingsequences/unusedsequencenumbers");

        /// <summary>
        ///     Gets the URI to request the next sequence number.
        /// </summary>
        public Uri ScrewdrivingSequencesGenerateNextSequenceNumberUri =>
            new Uri(this.ApiBaseUri, "screwdrivingsequences/generatenextsequencenumber");

        /// <summary>
        ///     Gets the URI to request the available step types.
        /// </summary>
        public Uri ScrewdrivingSequencesAvailableStepsUri =>
            new Uri(this.ApiBaseUri, "screwdrivingsequences/AvailableStepTypes");

        /// <summary>
        ///     Gets the URI to request, save or update the manual content.
        /// </summary>
        public Uri ManualsUri => new Uri(this.ApiBaseUri, "manuals");

        /// <summary>
        ///     Gets the URI to request the security settings.
        /// </summary>
        public Uri SecuritySettingsUri => new Uri(this.ApiBaseUri, "settings/security");

        /// <summary>
        ///     Gets the URI to request the mqtt settings.
        /// </summary>
        public Uri MqttSettingsUrl => new Uri(this.ApiBaseUri, "industry40/mqtt");

        /// <summary>
        ///     Gets the URI to request the ftp settings.
        /// </summary>
        public Uri FtpSettingsUrl => new Uri(this.ApiBaseUri, "industry40/ftp");

        /// <summary>
        ///     Gets the URI to request the general settings.
        /// </summary>
        public Uri GeneralSettingsUri => new Uri(this.ApiBaseUri, "settings/general");

        /// <summary>
        ///     Gets the URI to request the scanner settings.
        /// </summary>
        public Uri ScannerSettingsUri => new Uri(this.ApiBaseUri, "settings/scanner");

        /// <summary>
        ///     Gets the URI to request the screwing related settings.
        /// </summary>
        public Uri ScrewingRelatedSettingsUri => new Uri(this.ApiBaseUri, "settings/ScrewdrivingRelated");

        /// <summary>
        ///     Gets the URI to request the date and time settings.
        /// </summary>
        public Uri DateTimeSettingsUri => new Uri(this.ApiBaseUri, "settings/datetime");

        /// <summary>
        ///     Gets the URI to request the network settings.
        /// </summary>
        public Uri NetworkSettingsUri => new Uri(this.ApiBaseUri, "settings/network");

        /// <summary>
        ///     Gets the URI to request the fieldbus status.
        /// </summary>
        public Uri FieldbusStatusUri => new Uri(this.ApiBaseUri, "settings/fieldbusstatus");

        /// <summary>
        ///     Gets the URI to request the fieldbus settings.
        /// </summary>
        public Uri FieldbusSettingsUri => new Uri(this.ApiBaseUri, "settings/fieldbus");

        /// <summary>
        ///     Gets the URI to request the documentation settings.
        /// </summary>
        public Uri DocumentationSettingsUri => new Uri(this.ApiBaseUri, "settings/documentation");

        /// <summary>
        ///     Gets the URI to request the processcontrol settings.
        /// </summary>
        public Uri InternalLogicSettingsUri => new Uri(this.ApiBaseUri, "settings/processcontrol");

        /// <summary>
        ///     Gets the URI to request the analog sensor settings.
        /// </summary>
        public Uri AnalogSensorSettingsUri => new Uri(this.ApiBaseUri, "settings/analogsensor");

        /// <summary>
        ///     Gets the URI to request the offset gear settings.
        /// </summary>
        public Uri OffsetGearSettingsUri => new Uri(this.ApiBaseUri, "settings/offsetgear");

        /// <summary>
        ///     Gets the URI to the default settings interface.
        /// </summary>
        public Uri DefaultSettingsUri => new Uri(this.ApiBaseUri, "settings/defaultsettings");

        /// <summary>
        ///     Gets the URI to reset a given settings group to defaults.
        /// </summary>
        /// <param name="toReset">The <see cref="SettingsGroup" /> to reset.</param>
        /// <returns>The URI.</returns>
        public Uri DefaultSettingsGroupUri(SettingsGroup toReset)
        {
            // Formatting the enum writes its member name, not its number. An undefined numeric
            // value writes the number instead.
            return new Uri(
                this.ApiBaseUri,
                string.Format(CultureInfo.InvariantCulture, "settings/defaultsettings/{0}", toReset));
        }

        /// <summary>
        ///     Gets the URI to retrieve the generic tool settings interface.
        /// </summary>
        public Uri ToolSettingsUri => new Uri(this.ApiBaseUri, "settings/tool");

        /// <summary>
        ///     Gets the URI to request the tool data.
        /// </summary>
        public Uri ToolDataUri => new Uri(this.ApiBaseUri, "systemoverview/tooldata");

        /// <summary>
        ///     Gets the URI to request the tool state.
        /// </summary>
        public Uri ToolStateUri => new Uri(this.ApiBaseUri, "systemoverview/toolstate");

        /// <summary>
        ///     Gets the URI to request the system data.
        /// </summary>
        public Uri SystemDataUri => new Uri(this.ApiBaseUri, "systemoverview/systemdata");

        /// <summary>
        ///     Gets the URI to request the system state.
        /// </summary>
        public Uri SystemStateUri => new Uri(this.ApiBaseUri, "systemoverview/systemstate");

        /// <summary>
        ///     Gets the URI to request the system messages.
        /// </summary>
        public Uri SystemMessagesUri => new Uri(this.ApiBaseUri, "systemoverview/systemmessages");

        /// <summary>
        ///     Gets the URI to request all possible system messages.
        /// </summary>
        public Uri AllPossibleSystemMessages => new Uri(this.ApiBaseUri, "systemoverview/allpossiblesystemmessages");
    }
}
