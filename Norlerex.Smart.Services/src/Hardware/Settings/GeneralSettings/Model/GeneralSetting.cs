/*
 * Device name (required, 1 to 32 characters), two-character system language and required logging
 * setting, loaded and saved whole by GeneralSettingsService.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

public class GeneralSetting 
{
    public const int MaxLengthDeviceName = 32;
    [Required]
    [MinLength(1)] 
    [MaxLength(MaxLengthDeviceName)]
    public string DeviceName { get; set; }

    [MinLength(2)]
    [MaxLength(2)]
    public string SystemLanguage { get; set; }

    [Required]
    public LoggingSetting LoggingSetting { get; set; }
}
