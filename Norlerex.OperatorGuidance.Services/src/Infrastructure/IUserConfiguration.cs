using Norlerex.OperatorGuidance.Services.Data.Model;
using System;

namespace Norlerex.OperatorGuidance.Services.Infrastructure
{
    /// <summary>
    /// Persisted user settings. Setters are expected to store values for later sessions.
    /// </summary>
    public interface IUserConfiguration
    {
        /// <summary>
        /// Gets or sets the database path with file name.
        /// </summary>
        /// <value>
        /// The database path with file name.
        /// </value>
        string DatabasePathWithFileName { get; set; }

        /// <summary>
        /// Gets or sets the pooling time in milliseconds.
        /// </summary>
        /// <value>
        /// The pooling time in milliseconds.
        /// </value>
        int PoolingTimeInMilliseconds { get; set; }

        /// <summary>
        /// Gets or sets the selected language two letter ISO code.
        /// </summary>
        /// <value>
        /// The selected language two letter ISO code.
        /// </value>
        string SelectedLanguageTwoLetterIsoCode { get; set; }

        /// <summary>
        /// Gets or sets the Version last checked version.
        /// </summary>
        /// <value>
        /// The Version last checked version.
        /// </value>
        string VersionLastCheckedVersion { get; set; }

        /// <summary>
        /// Gets or sets the Version interval to skip for next check.
        /// </summary>
        /// <value>
        /// The Version interval to skip for next check.
        /// </value>
        int VersionIntervalToSkipForNextCheck { get; set; }

        /// <summary>
        /// Gets or sets the Version last check date.
        /// </summary>
        /// <value>
        /// The Version last check date.
        /// </value>
        DateTime VersionLastCheckDate { get; set; }

        /// <summary>
        /// Resets the version check.
        /// </summary>
        /// <param name="lastCheckDate">The last check date.</param>
        /// <param name="lastCheckedVersion">The last checked version.</param>
        /// <param name="intervalToSkipForNextCheck">The interval to skip for next check.</param>
        void ResetVersionCheck(DateTime lastCheckDate, string lastCheckedVersion, int intervalToSkipForNextCheck);

        /// <summary>
        /// Works together with IpAdress to select and reach the tool controller.
        /// </summary>
        ConnectionType ConnectionTypeToUse { get; set; }
        string IpAdress { get; set; }
        /// <summary>
        /// A program number string that is passed to the controller. It is held as text rather than
        /// an int.
        /// </summary>
        string ReleaseProgrammNr { get; set; }
        /// <summary>
        /// Used with the NetworkAst40 connection type.
        /// </summary>
        string FilePathToAst40Programms { get; set; }
        ProductCodeGenerationBy ProductSelectionBy { get; set; }
        AcknowledgeResultsSettings AcknowledgeResultsSetting { get; set; }
        /// <summary>
        /// When this is true, tools are disabled while no process is active.
        /// </summary>
        bool DisableToolWhenNotInProcess { get; set; }
        string KeyPhrase { get; set; }
        /// <summary>
        /// The value is nullable: null means no demo wait time is set.
        /// </summary>
        int? DemoModeWaitTime { get; set; }
        string CockpitURL { get; set; }
        string CockpitUserName { get; set; }
        string CockpitKeyPhrase { get; set; }
        string CockpitSerialNumber { get; set; }
        /// <summary>
        /// The Cockpit URL, user name, key phrase and serial number apply when this flag is set.
        /// </summary>
        bool EnableCockpit { get; set; }
        /// <summary>
        /// Several repair program numbers are held in a single string.
        /// </summary>
        string RepairProgrammNumbers { get; set; }
        string FileSaveTemplate { get; set; }
        bool ShowTableInProductSelection { get; set; }
    }
}
