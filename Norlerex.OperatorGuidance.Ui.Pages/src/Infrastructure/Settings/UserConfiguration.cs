using System;
using System.IO;
using Newtonsoft.Json;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure.Settings
{
    /// <summary>
    /// The user's settings, kept as JSON in the program's local application data folder; every
    /// change is written at once.
    /// </summary>
    public class UserConfiguration : IUserConfiguration
    {
        private readonly string FilePath;
        private Values Current;

        public UserConfiguration() : this(NorlerexFolders.LocalApplicationData(Properties.Resources.ProductName).GetFullPathFor("UserConfiguration.json"))
        {
        }

        public UserConfiguration(string filePath)
        {
            FilePath = filePath;
            Current = File.Exists(filePath) ? JsonConvert.DeserializeObject<Values>(File.ReadAllText(filePath)) : new Values
            {
                DatabasePathWithFileName = Path.Combine(Path.GetDirectoryName(filePath), "OperatorGuidance.json")
            };
        }

        private void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Current, Formatting.Indented));
        }

        public string DatabasePathWithFileName { get => Current.DatabasePathWithFileName; set { Current.DatabasePathWithFileName = value; Save(); } }
        public int PoolingTimeInMilliseconds { get => Current.PoolingTimeInMilliseconds; set { Current.PoolingTimeInMilliseconds = value; Save(); } }
        public string SelectedLanguageTwoLetterIsoCode { get => Current.SelectedLanguageTwoLetterIsoCode; set { Current.SelectedLanguageTwoLetterIsoCode = value; Save(); } }
        public string VersionLastCheckedVersion { get => Current.VersionLastCheckedVersion; set { Current.VersionLastCheckedVersion = value; Save(); } }
        public int VersionIntervalToSkipForNextCheck { get => Current.VersionIntervalToSkipForNextCheck; set { Current.VersionIntervalToSkipForNextCheck = value; Save(); } }
        public DateTime VersionLastCheckDate { get => Current.VersionLastCheckDate; set { Current.VersionLastCheckDate = value; Save(); } }
        public ConnectionType ConnectionTypeToUse { get => Current.ConnectionTypeToUse; set { Current.ConnectionTypeToUse = value; Save(); } }
        public string IpAdress { get => Current.IpAdress; set { Current.IpAdress = value; Save(); } }
        public string ReleaseProgrammNr { get => Current.ReleaseProgrammNr; set { Current.ReleaseProgrammNr = value; Save(); } }
        public string FilePathToAst40Programms { get => Current.FilePathToAst40Programms; set { Current.FilePathToAst40Programms = value; Save(); } }
        public ProductCodeGenerationBy ProductSelectionBy { get => Current.ProductSelectionBy; set { Current.ProductSelectionBy = value; Save(); } }
        public AcknowledgeResultsSettings AcknowledgeResultsSetting { get => Current.AcknowledgeResultsSetting; set { Current.AcknowledgeResultsSetting = value; Save(); } }
        public bool DisableToolWhenNotInProcess { get => Current.DisableToolWhenNotInProcess; set { Current.DisableToolWhenNotInProcess = value; Save(); } }
        public string KeyPhrase { get => Current.KeyPhrase; set { Current.KeyPhrase = value; Save(); } }
        public int? DemoModeWaitTime { get => Current.DemoModeWaitTime; set { Current.DemoModeWaitTime = value; Save(); } }
        public string CockpitURL { get => Current.CockpitURL; set { Current.CockpitURL = value; Save(); } }
        public string CockpitUserName { get => Current.CockpitUserName; set { Current.CockpitUserName = value; Save(); } }
        public string CockpitKeyPhrase { get => Current.CockpitKeyPhrase; set { Current.CockpitKeyPhrase = value; Save(); } }
        public string CockpitSerialNumber { get => Current.CockpitSerialNumber; set { Current.CockpitSerialNumber = value; Save(); } }
        public bool EnableCockpit { get => Current.EnableCockpit; set { Current.EnableCockpit = value; Save(); } }
        public string RepairProgrammNumbers { get => Current.RepairProgrammNumbers; set { Current.RepairProgrammNumbers = value; Save(); } }
        public string FileSaveTemplate { get => Current.FileSaveTemplate; set { Current.FileSaveTemplate = value; Save(); } }
        public bool ShowTableInProductSelection { get => Current.ShowTableInProductSelection; set { Current.ShowTableInProductSelection = value; Save(); } }

        public void ResetVersionCheck(DateTime lastCheckDate, string lastCheckedVersion, int intervalToSkipForNextCheck)
        {
            Current.VersionLastCheckDate = lastCheckDate;
            Current.VersionLastCheckedVersion = lastCheckedVersion;
            Current.VersionIntervalToSkipForNextCheck = intervalToSkipForNextCheck;
            Save();
        }

        private class Values
        {
            public string DatabasePathWithFileName { get; set; }
            public int PoolingTimeInMilliseconds { get; set; } = 500;
            public string SelectedLanguageTwoLetterIsoCode { get; set; } = "en";
            public string VersionLastCheckedVersion { get; set; }
            public int VersionIntervalToSkipForNextCheck { get; set; }
            public DateTime VersionLastCheckDate { get; set; }
            public ConnectionType ConnectionTypeToUse { get; set; } = ConnectionType.NetworkAst11;
            public string IpAdress { get; set; }
            public string ReleaseProgrammNr { get; set; }
            public string FilePathToAst40Programms { get; set; }
            public ProductCodeGenerationBy ProductSelectionBy { get; set; }
            public AcknowledgeResultsSettings AcknowledgeResultsSetting { get; set; }
            public bool DisableToolWhenNotInProcess { get; set; }
            public string KeyPhrase { get; set; }
            public int? DemoModeWaitTime { get; set; }
            public string CockpitURL { get; set; }
            public string CockpitUserName { get; set; }
            public string CockpitKeyPhrase { get; set; }
            public string CockpitSerialNumber { get; set; }
            public bool EnableCockpit { get; set; }
            public string RepairProgrammNumbers { get; set; }
            public string FileSaveTemplate { get; set; }
            public bool ShowTableInProductSelection { get; set; }
        }
    }
}
