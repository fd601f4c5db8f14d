/*
 * Declares the addresses the service layer works with. It exposes two base URIs and many Uri
 * properties for settings, audit, system overview, screwdriving sequence, internal logic, backup
 * and update endpoints. Members whose address depends on an argument are methods instead, taking a
 * user name, a program or sequence id, a step type with units, or a settings group. Two contact
 * strings and the API version, also a string, sit among the addresses.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration
{
    public interface IConfigurationService
    {
        /// <summary>
        /// These are plain strings, not Uri values, unlike nearly all other members.
        /// </summary>
        string ServicePhoneNumber { get; }
        string ServiceEmail { get; }
        Uri ServerBaseUri { get; }

        Uri ApiBaseUri { get; }

        /// <summary>
        /// Typed string despite its Uri suffix, so callers needing a Uri must construct one.
        /// </summary>
        string ApiVersionUri { get; }

        Uri SecuritySettingsUri { get; }

        Uri GeneralSettingsUri { get; }

        Uri ScannerSettingsUri { get; }

        Uri OffsetGearSettingsUri { get; }

        Uri ToolSettingsInternalUri { get; }

        Uri ToolSettingsUri { get; }

        Uri ScrewingRelatedSettingsUri { get; }

        Uri DocumentationSettingsUri { get; }

        Uri NetworkSettingsUri { get; }

        /// <summary>
        /// AvailableLanguages is a Uri even though its name lacks the Uri suffix. So are
        /// AllPossibleSystemMessages, MqttSettingsUrl, FtpSettingsUrl, AuditIndustry40,
        /// AuditFieldbus, AuditScannerSettings and AuditOffsetGearSettings.
        /// </summary>
        Uri AvailableLanguages { get; }

        Uri UsersSettingsUri { get; }

        Uri InternalLogicSettingsUri { get; }

        /// <summary>
        /// This and the next two methods take the user name, so the address can differ per user,
        /// unlike the fixed properties.
        /// </summary>
        Uri CreateApiTokenForUserNameUri(string userName);

        Uri ChangePasswordUri(string userName);

        Uri DeleteUserWithUserNameUri(string userName);

        Uri UserAuthenticationUri { get; }

        Uri SystemImageDownloadUri { get; }

        Uri SystemImageAllAvailableBackupFilesUri { get; }

        Uri BackupAllAvailableFilesUri { get; }

        Uri BackupDownloadUri { get; }

        Uri RestoreBackupUri { get; }

        Uri DeviceInformationUri { get; }

        Uri KeyValueStorageUri { get; }

        Uri DateTimeSettingsUri { get; }

        Uri FinalValuesUri { get; }

        Uri LatestFinalValueUri { get; }

        Uri MeasurementsUri { get; }

        Uri ToolDataUri { get; }

        Uri ToolStateUri { get; }

        Uri SystemDataUri { get; }

        Uri SystemStateUri { get; }

        Uri SystemMessagesUri { get; }

        Uri AllPossibleSystemMessages { get; }

        Uri ActivatableModulesUri { get; }

        Uri ActivationUri { get; }

        Uri DeActivationUri { get; }

        Uri ScrewdrivingSequencesUri { get; }

        Uri InternalLogicProgramsUri { get; }

        Uri InternalLogicSequenceValidationUri { get; }

        Uri InternalLogicAvailableTemplatesUri { get; }

        Uri InternalLogicCurrentProgramsUri { get; }

        Uri InternalLogicInputsOutputsUri { get; }

        /// <summary>
        /// The screwdriving delete takes an int program id, while the internal logic delete below
        /// takes a string sequence id.
        /// </summary>
        Uri ScrewdrivingSequenceDeleteUri(int programId);

        Uri InternalLogicSequenceDeleteUri(string sequenceId);

        Uri ScrewdrivingSequencesUnusedSequenceNumbersUri { get; }

        Uri ScrewdrivingSequencesGenerateNextSequenceNumberUri { get; }

        Uri ScrewdrivingSequencesAvailableStepsUri { get; }

        Uri AuditGeneralSettingsUri { get; }

        Uri AuditDocumentationSettingsUri { get; }

        Uri AuditUserSettingsUri { get; }

        Uri AuditScrewdrivingSequencesUri { get; }

        /// <summary>
        /// Audit for one sequence, keyed by an int.
        /// </summary>
        Uri AuditScrewdrivingSequenceUri(int sequenceid);

        Uri AuditSecuritySettingsUri { get; }

        Uri AuditDateTimeSettingsUri { get; }

        Uri AuditUserPasswordUri { get; }

        Uri AuditAnalogSensorSettingsUri { get; }

        Uri AnalogSensorSettingsUri { get; }

        Uri AuditIndustry40 { get; }

        Uri ManualsUri { get; }

        Uri DashboardUri { get; }

        Uri FieldbusSettingsUri { get; }

        Uri FieldbusStatusUri { get; }

        Uri SoftwareUpdateUri { get; }

        Uri SoftwareUpdateStatusUri { get; }

        Uri MqttSettingsUrl { get; }

        Uri FtpSettingsUrl { get; }

        Uri AuditFieldbus { get; }

        Uri AuditToolSettingsUri { get; }

        Uri AuditScannerSettings { get; }

        Uri AuditOffsetGearSettings { get; }

        Uri ToolTypePlateDataUri { get; }

        /// <summary>
        /// Combines a step type with a units string.
        /// </summary>
        Uri ScrewdrivingSequencesParameterDefinitionsForStepTypeUri(Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums.StepType stepType, string units);

        Uri DefaultSettingsUri { get; }

        /// <summary>
        /// Takes one SettingsGroup, named toReset, next to the groupless DefaultSettingsUri.
        /// </summary>
        Uri DefaultSettingsGroupUri(Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model.SettingsGroup toReset);

        Uri WebsiteConnectsUri { get; }

        Uri InternalRestartUri { get; }

        /// <summary>
        /// The four Leerlaufstromabgleich members cover start, status, result and reset.
        /// HubDiscriminators separately defines a LeerlaufstromabgleichStatus path.
        /// </summary>
        Uri LeerlaufstromabgleichStartUri { get; }
        Uri LeerlaufstromabgleichStatusUri { get; }

        Uri LeerlaufstromabgleichResultUri { get; }

        Uri LeerlaufstromabgleichResetUri { get; }
    }
}
