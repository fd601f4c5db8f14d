/*
 * Contract to list the existing backup files, generate a new one and return it, and restore the
 * parts named in a RestorePartsRequested request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;

namespace Norlerex.Smart.Services.Hardware.Service.Backup;

public interface IBackupService
{
    Task<IEnumerable<BackupFile>> GetAllAvailableBackupFiles();
    Task<BackupFile> GenerateBackupFile();
    Task RestoreBackup(RestorePartsRequested restoreRequest);
}
