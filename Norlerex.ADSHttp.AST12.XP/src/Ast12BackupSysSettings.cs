/*
 * Saves the controller's system-settings backup to a local file. Each Save overload gets the
 * backup's download information, fetches the bytes from its URL and writes them to the given path.
 * Gateway failures are logged with their status code and error description, and any other
 * exception with its message. Every failure returns false rather than throwing.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Abstractions;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.AST12.XP.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTBackupSysSettings))]
    public partial class Ast12BackupSysSettings : ASTBackupSysSettings
    {
        private readonly IBackupService BackupService;
        private readonly IHttpClient HttpClient;
        private readonly BackupFileWriter BackupFileWriter;

        [ImportingConstructor]
        public Ast12BackupSysSettings(IBackupService backupService, IFileSystem fileSystemAbstraction, IHttpClient httpClient)
        {
            HttpClient = httpClient;
            BackupService = backupService;
            BackupFileWriter = new BackupFileWriter(fileSystemAbstraction);
        }

        /// <summary>
        /// typ does not enter any step. This overload performs the same sequence as Save(string)
        /// and differs only in the tag written to the log.
        /// </summary>
        public override bool Save(string sPath, uint typ)
        {
            try
            {
                var backupDownloadInfo = GetBackupDownloadInfo();
                var downloadBytes = DownloadBackupFile(backupDownloadInfo.Url);
                BackupFileWriter.WriteByteArrayToFile(sPath, downloadBytes);
                return true;
            }
            catch (GatewayFailedException ex)
            {
                Logger.LogError($"[Ast12BackupSysSettings.Save] GatewayFailedException: {string.Format("StatusCode:{0}; Error: '{1}', {2}", ex.StatusCode, ex.Error.Description, ex.Message)}");
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError($"[Ast12BackupSysSettings.Save(path,type)] {ex.Message}");
                return false;
            }
        }
        /// <summary>
        /// Same three steps as the overload above. Its log tag reads Save(path) so the two entries
        /// can be told apart.
        /// </summary>
        public override bool Save(string sPath)
        {
            try
            {
                var backupDownloadInfo = GetBackupDownloadInfo();
                var downloadBytes = DownloadBackupFile(backupDownloadInfo.Url);
                BackupFileWriter.WriteByteArrayToFile(sPath, downloadBytes);
                return true;
            }
            catch (GatewayFailedException ex)
            {
                Logger.LogError($"[Ast12BackupSysSettings.Save] GatewayFailedException: {string.Format("StatusCode:{0}; Error: '{1}', {2}", ex.StatusCode, ex.Error.Description, ex.Message)}");
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError($"[Ast12BackupSysSettings.Save(path)] {ex.Message}");
                return false;
            }
        }
    }
}
