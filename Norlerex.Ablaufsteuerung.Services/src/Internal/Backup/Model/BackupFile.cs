/*
 * Describes one backup file by its download URL, name and timestamp.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model
{
    public class BackupFile
    {
        public Uri Url { get; set; }
        public string Name { get; set; }
        public DateTime DateTime { get; set; }
    }
}
