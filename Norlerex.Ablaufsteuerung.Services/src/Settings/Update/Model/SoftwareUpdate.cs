/*
 * Body read from and posted to the software update URI.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model
{
    public class SoftwareUpdate
    {
        public string FileName { get; set; }

        public bool IsUpdating { get; set; }
    }
}
