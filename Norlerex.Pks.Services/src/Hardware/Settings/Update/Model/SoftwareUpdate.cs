/*
 * Carries an update file name and whether an update is running.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Update.Model
{
    public class SoftwareUpdate
    {
        public string FileName { get; set; }

        public bool IsUpdating { get; set; }
    }
}
