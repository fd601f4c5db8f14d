/*
 * Validation model for the general settings. The name limit is a public constant, so callers can
 * reuse the same 32-character bound that the MaxLength attribute enforces.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model
{
    /// <summary>
    /// General device settings.
    /// </summary>
    public class GeneralSetting
    {
        public const int MaxLengthDeviceName = 32;

        [Required] [MaxLength(MaxLengthDeviceName)]
        public string DeviceName { get; set; }

        [Required]
        public string SystemLanguage { get; set; }
    }
}
