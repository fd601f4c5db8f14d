/*
 * Saves a screwdriving-program backup to a local file. Save first has the backup generated, then
 * downloads the bytes from the URL reported for it, then writes them to the given path. The HTTP
 * client, backup service and file writer are held from construction onward.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Abstractions;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.AST12.XP.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTBackupScrewProgs))]
    public partial class Ast12BackupScrewdrivingProgs : ASTBackupScrewProgs
    {
        private readonly IBackupService BackupService;
        private readonly IHttpClient HttpClient;
        private readonly BackupFileWriter BackupFileWriter;

        [ImportingConstructor]
        public Ast12BackupScrewdrivingProgs(IBackupService backupService, IFileSystem fileSystemAbstraction, IHttpClient httpClient)
        {
            HttpClient = httpClient;
            BackupService = backupService;
            // The writer is built here around the injected file system abstraction instead of
            // being imported itself.
            BackupFileWriter = new BackupFileWriter(fileSystemAbstraction);
        }
        /// <summary>
        /// The three steps run in this order with no retry. An exception at any step is logged and
        /// reported as false, and a failed write can leave sPath incomplete.
        /// </summary>
        public override bool Save(string sPath)
        {
            try
            {
                var backupDownloadInfo = GenerateScrewdrivingBackup();
                var downloadBytes = DownloadBackupFile(backupDownloadInfo.Url);
                BackupFileWriter.WriteByteArrayToFile(sPath, downloadBytes);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError($"[Ast12BackupScrewdrivingProgs.Save] {ex.Message}");
                return false;
            }
        }
    }
}
