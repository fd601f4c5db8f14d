/*
 * One backup file's URL, name and timestamp; DateTimeString formats the timestamp in the current
 * culture.
 */
using System.Globalization;

namespace Norlerex.Smart.Services.Hardware.Service.Backup.Model;

public class BackupFile 
{
    public Uri Url { get; set; }

    public string Name { get; set; }

    public DateTime DateTime { get; set; }

    public string DateTimeString => DateTime.ToString(CultureInfo.CurrentCulture);
}
