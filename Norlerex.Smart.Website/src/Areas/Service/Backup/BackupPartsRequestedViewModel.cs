/*
 * Backup page model; its list starts empty, so a failure fallback still renders without entries.
 */
using System.Collections.Generic;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;

namespace Norlerex.Smart.Website.Areas.Service.Backup
{
    public sealed class BackupPartsRequestedViewModel
    {
        public IEnumerable<BackupFile> AvailableBackupsList { get; set; } = new List<BackupFile>();
    }
}
