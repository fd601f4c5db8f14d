/*
 * Extends the shared default-settings restore for AST12 with a default-settings service, a backup
 * service and a file-system abstraction, all stored by the constructor for use elsewhere in this
 * partial class.
 */
using Norlerex.ADSHttp.AST12.XP.Helper;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Server;

using System.IO.Abstractions;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// The restore default settings class for AST12.
    /// </summary>
    public partial class Ast12RestoreSettings : AstRestoreDefaultSettings
    {
        private readonly IDefaultSettingsService DefaultSettingsService;
        private readonly IBackupService BackupService;
        private readonly IFileSystem FileSystem;

        /// <summary>
        /// Lists the parts a restore can cover, with All at zero and each single part numbered one
        /// to six; overwriting the fieldbus type is its own choice, separate from FieldbusSettings.
        /// </summary>
        private enum RestorePart
        {
            All = 0,
            ScrewdrivingSequences = 1,
            FieldbusSettings = 2,
            FieldbusSettingsOverwriteFieldbusType = 3,
            NetworkSettings = 4,
            SystemSettings = 5,
            UserSettings = 6
        }

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public Ast12RestoreSettings(IDefaultSettingsService defaultSettingsService, IBackupService backupService, IFileSystem fileSystem)
        {
            DefaultSettingsService = defaultSettingsService;
            BackupService = backupService;
            FileSystem = fileSystem;

        }
        #endregion
    }
}
