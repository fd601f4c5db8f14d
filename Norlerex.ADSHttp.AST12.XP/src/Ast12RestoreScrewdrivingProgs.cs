/*
 * Extends the AST10 screwdriving-program restore for AST12 with a backup service and a file-system
 * abstraction, which the constructor stores for the rest of this partial class.
 */
using Norlerex.ADSHttp.AST12.XP.Helper;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.DCON.Server;
using System.IO.Abstractions;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// The screw progs restore class for AST12.
    /// </summary>
    public partial class Ast12RestoreScrewdrivingProgs : AST10RestoreScrewProgs
    {
        private readonly IBackupService BackupService;
        /// <summary>
        /// Going through IFileSystem rather than static file calls lets file access be swapped, for
        /// example for a mock file system in tests.
        /// </summary>
        private readonly IFileSystem FileSystem;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Ast12RestoreScrewdrivingProgs(IBackupService backupService, IFileSystem fileSystem)
        {
            BackupService = backupService;
            FileSystem = fileSystem;
        }
    }
}
