/*
 * Declares listing the existing backup files, generating a new BackupFile, and restoring according
 * to a RestorePartsRequested.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Backup.Model;
using Norlerex.Pks.Services.Hardware.Service.Backup.Model;

namespace Norlerex.Pks.Services.Hardware.Service.Backup
{
    public interface IBackupService
    {
        Task<IEnumerable<BackupFile>> GetAllAvailableBackupFiles();
        Task<BackupFile> GenerateBackupFile();
        Task RestoreBackup(RestorePartsRequested restoreRequest);
    }
}
