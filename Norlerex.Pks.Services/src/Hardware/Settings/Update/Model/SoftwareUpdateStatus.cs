/*
 * Carries a status text and whether an update is in progress.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Update.Model
{
    public class SoftwareUpdateStatus
    {
        public string StatusMessage { get; set; }
        public bool IsUpdating { get; set; }
    }
}
