/*
 * Request body posted by BackupService.RestoreBackup: file name and contents string.
 */
namespace Norlerex.Smart.Services.Hardware.Service.Backup.Model;

public class RestorePartsRequested 
{
    public string BackupFileName { get; set; }

    public string BackupFileBytesString { get; set; }
}
