namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model
{
    /// <summary>
    /// A DTO that contains the information requested for restore
    /// </summary>
    public class RestorePartsRequested
    {
        /// <summary>
        /// True if system settings will be restored
        /// </summary>
        public bool SystemSettings { get; set; }

        /// <summary>
        /// True if screwdriving sequences will be restored
        /// </summary>
        public bool ScrewdrivingSequences { get; set; }

        /// <summary>
        /// True if internal logic sequences will be restored
        /// </summary>
        public bool InternalLogicSequences { get; set; }

        /// <summary>
        /// True if network settings will be restored
        /// </summary>
        public bool NetworkSettings { get; set; }

        /// <summary>
        /// True if fieldbus settings will be restored
        /// </summary>
        public bool FieldbusSettings { get; set; }

        /// <summary>
        /// True if fieldbus settings will be restored but the used fieldbus will be deleted.
        /// </summary>
        public bool FieldbusSettingsOverwriteFieldbusType { get; set; }

        /// <summary>
        /// The name of the backup file
        /// </summary>
        public string BackupFileName { get; set; }

        /// <summary>
        /// The bytes that belong to the backup file
        /// </summary>
        public string BackupFileBytesString { get; set; }

        /// <summary>
        /// True if user settings will be restored
        /// </summary>
        public bool UserSettings { get; set; }
    }
}
