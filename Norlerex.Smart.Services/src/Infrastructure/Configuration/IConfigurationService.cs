/*
 * Read-only source of configuration: contact and company strings, base URIs, one Uri for each
 * backend endpoint, ports and version strings. Every property has only a getter, so consumers
 * cannot change configuration through this interface. Services such as the audit service read an
 * endpoint on each call and pass it straight to a gateway.
 */
using System;

namespace Norlerex.Smart.Services.Infrastructure.Configuration;

public interface IConfigurationService
{
    string ServicePhoneNumber { get; }
    string ServiceEmail { get; }
    string CompanyName { get; }
    string CompanyLocation { get; }
    string CompanyPostcode { get; }
    string DocumentationWebsiteUrl { get; }

    Uri ServerBaseUri { get; }
    Uri ApiBaseUri { get; }

    /// <summary>
    /// Unlike the endpoints, this value is a string, not a Uri.
    /// </summary>
    string ApiVersionUri { get; }

    string ReactJavascriptVersion { get; }

    Uri ProcedureSettingsUri { get; }
    Uri OpcaUaStateInfoUri { get; }
    Uri OpcUaWebsocketEventPublishingUri { get; }
    Uri ProcedureSecurityUri { get; }

    Uri SecuritySettingsUri { get; }
    Uri GeneralSettingsUri { get; }

    Uri NetworkSettingsUri { get; }
    Uri FieldbusSettingsUri { get; }
    Uri AvailableLanguages { get; }

    Uri UsersSettingsUri { get; }
    /// <summary>
    /// These four methods return a Uri that depends on the name passed in, unlike the fixed
    /// endpoint properties.
    /// </summary>
    Uri CreateApiTokenForUserNameUri(string userName);
    Uri ChangePasswordUri(string userName);
    Uri DeleteUserWithUserNameUri(string userName);
    Uri DeleteProcedureDeviceWithDeviceNameUri(string deviceName);

    Uri UserAuthenticationUri { get; }
    Uri BackupAllAvailableFilesUri { get; }
    Uri BackupDownloadUri { get; }
    Uri RestoreBackupUri { get; }
    Uri KeyValueStorageUri { get; }
    Uri DemoLicence { get; }
    Uri DateTimeSettingsUri { get; }
    Uri SystemDataUri { get; }

    Uri SystemMessagesUri { get; }
    Uri AllPossibleSystemMessages { get; }
    Uri ActivatableModulesUri { get; }
    Uri ActivationUri { get; }
    Uri DeActivationUri { get; }
    Uri AuditGeneralSettingsUri { get; }
    Uri AuditUserSettingsUri { get; }
    Uri AuditSecuritySettingsUri { get; }
    Uri AuditDateTimeSettingsUri { get; }
    Uri ManualsUri { get; }
    Uri DashboardUri { get; }
    Uri SoftwareUpdateUri { get; }
    Uri SoftwareUpdateStatusUri { get; }
    Uri AuditNetwork { get; }
    Uri DefaultSettingsUri { get; }
    Uri CreateNewWebSocketToken { get; }
    Uri DiagnosticSettingsUri { get; }
    Uri HardwareMonitorUri { get; }

    /// <summary>
    /// The ports are plain integers, kept separate from the base URIs above.
    /// </summary>
    int ApiHttpPort { get; }
    int ApiHttpsPort { get; }
    int WebsiteHttpPort { get; }
    int WebsiteHttpsPort { get; }
    Uri AuditProcedureSecurityUrl { get; }
    Uri AuditProcedureSettingsUrl { get; }
}
