/*
 * Shape of the status read from the software update status URI.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model
{
    public class SoftwareUpdateStatus
    {
        public string StatusMessage { get; set; }

        public bool IsUpdating { get; set; }
    }
}
