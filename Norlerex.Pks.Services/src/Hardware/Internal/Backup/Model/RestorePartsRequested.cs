/*
 * Carries a backup file name and its content as a string for a restore request.
 */
namespace Norlerex.Pks.Services.Hardware.Internal.Backup.Model
{
    public class RestorePartsRequested
    {
        public string BackupFileName { get; set; }

        public string BackupFileBytesString { get; set; }
    }
}
