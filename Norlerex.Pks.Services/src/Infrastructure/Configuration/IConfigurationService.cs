using System;

namespace Norlerex.Pks.Services.Infrastructure.Configuration
{
    /// <summary>
    /// API and server addresses of the PKS WebApi, as <see cref="ConfigurationService"/> builds them.
    /// </summary>
    public interface IConfigurationService
    {
        Uri UsersSettingsUri { get; }
        Uri CreateApiTokenForUserNameUri(string userName);
        Uri ChangePasswordUri(string userName);
        Uri DeleteUserWithUserNameUri(string userName);
        Uri UserAuthenticationUri { get; }
        Uri AuditBarcodes { get; }
        Uri AuditGeneralSettingsUri { get; }
        Uri AuditSequenceSettingsUri { get; }
        Uri AuditUserSettingsUri { get; }
        Uri AuditAstSettingsUri { get; }
        Uri AuditSecuritySettingsUri { get; }
        Uri AuditDateTimeSettingsUri { get; }
        Uri AuditMqttSettingsUri { get; }
        Uri AuditSequences { get; }
        Uri AuditAstSettings { get; }
        Uri AuditNetwork { get; }
        Uri AuditWebhookSettingsUri { get; }
        Uri ServerBaseUri { get; }
        Uri ApiBaseUri { get; }
        string ApiVersionUri { get; }
        string ReactJavascriptVersion { get; }
        string ServicePhoneNumber { get; }
        string ServiceEmail { get; }
        Uri DashboardUri { get; }
        Uri AvailableLanguages { get; }
        Uri BackupAllAvailableFilesUri { get; }
        Uri BackupDownloadUri { get; }
        Uri RestoreBackupUri { get; }
        Uri KeyValueStorageUri { get; }
        Uri ActivatableModulesUri { get; }
        Uri ActivationUri { get; }
        Uri DeActivationUri { get; }
        Uri SoftwareUpdateUri { get; }
        Uri CreateNewWebSocketToken { get; }
        Uri TypePlateUrl { get; }
        Uri SetReadyUri { get; }
        Uri RemoveReadyUri { get; }
        Uri SetIoUri { get; }
        Uri SetNioUri { get; }
        Uri RemoveIoAndNioUri { get; }
        Uri FinalValuesUri { get; }
        Uri DownloadFinalFileUri(int finalValueIdentifier);
        Uri SequencesUri { get; }
        Uri SequencesLastKnownPositionUri { get; }
        Uri SequencesUriDetails(int sequenceId);
        Uri SequencesUriCopy(int sequenceId);
        Uri SequencesUriDetailsWitoutImages(int sequenceId);
        Uri SequencesUriDetailsDelete(int sequenceId);
        Uri SequencesUriForImageUpdate();
        Uri ManualsUri { get; }
        Uri DiagnosticSettingsUri { get; }
        Uri HardwareMonitorUri { get; }
        Uri InternalHardwareMonitorUri { get; }
        Uri SecuritySettingsUri { get; }
        Uri MqttSettingsUrl { get; }
        Uri GeneralSettingsUri { get; }
        Uri DateTimeSettingsUri { get; }
        Uri NetworkSettingsUri { get; }
        Uri FieldbusSettingsUri { get; }
        Uri SoftwareUpdateStatusUri { get; }
        Uri DefaultSettingsUri { get; }
        Uri SequenceSettingsUri { get; }
        Uri BarcodeSettingsUri { get; }
        Uri AstSettingsUrl { get; }
        Uri WebhookSettingsUri { get; }
        Uri ToolDataUri { get; }
        Uri ToolStateUri { get; }
        Uri SystemDataUri { get; }
        Uri SystemStateUri { get; }
        Uri SystemMessagesUri { get; }
        Uri AllPossibleSystemMessages { get; }
    }
}
