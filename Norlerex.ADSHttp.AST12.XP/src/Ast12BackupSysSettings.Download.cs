using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12BackupSysSettings
    {
        /// <summary>Has the controller build a backup; the answer holds its download address.</summary>
        private BackupFile GetBackupDownloadInfo() => BackupService.GenerateBackupFile().GetAwaiter().GetResult();

        private byte[] DownloadBackupFile(Uri url) => HttpClient.GetByteArrayAsync(url).GetAwaiter().GetResult();
    }
}
