using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model
{
    /// <summary>
    /// The device's operating sequence configuration. All members are marked Required for
    /// DataAnnotations validation.
    /// </summary>
    public class SequenceSetting
    {
        /// <summary>
        /// Nullable so that a missing value fails Required validation instead of silently
        /// defaulting to zero.
        /// </summary>
        [Required]
        public int? ActiveSequenceIdentifier { get; set; }
        [Required]
        public OperatingMode OperatingMode { get; set; }
        [Required]
        public bool IsOperatorAllowedToChangeTheActiveSequenceIdentifier { get; set; }
        [Required]
        public bool IsPartSensorPresent { get; set; }
        [Required]
        public bool IsBarCodeScannerActive { get; set; }


    }
}
