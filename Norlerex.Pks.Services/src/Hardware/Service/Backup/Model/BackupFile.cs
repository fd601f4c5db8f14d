using System;

namespace Norlerex.Pks.Services.Hardware.Service.Backup.Model
{
    /// <summary>
    /// Describes a backup file stored on the Pks.
    /// </summary>
    public class BackupFile
    {
        /// <summary>
        /// The download url of the backupfile.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// A human readable name, empty in the case of an automatic backup.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The time and date when this file was generated.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The datetime as usual date and time string.
        /// </summary>
        public string DateTimeString
        {
            // The format depends on the current culture of the calling thread, so the same time
            // can give different strings on different machines.
            get { return DateTime.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }
    }
}
