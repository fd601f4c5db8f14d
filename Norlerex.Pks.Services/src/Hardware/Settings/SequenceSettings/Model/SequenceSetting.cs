using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model
{
    /// <summary>
    /// The device's operating sequence configuration.
    /// </summary>
    public class SequenceSetting
    {
        /// <summary>
        /// Null means no active sequence, as on the first start and the website's "no sequence" choice.
        /// </summary>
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
