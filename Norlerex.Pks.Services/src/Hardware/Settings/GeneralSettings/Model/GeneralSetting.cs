using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model
{
    /// <summary>
    /// General device settings. The literal 32 in MaxLength matches MaxLengthDeviceName; keep the
    /// two in step.
    /// </summary>
    public class GeneralSetting
    {
        public const int MaxLengthDeviceName = 32;

        [Required] [MaxLength(32)]
        public string DeviceName { get; set; }

        [Required]
        public string SystemLanguage { get; set; }
    }
}
