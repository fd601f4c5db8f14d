/*
 * Carries the diagnostic settings that DiagnosticSettingsService reads and posts as one object:
 * four on/off flags and four integer Digits values. This class enforces no range or ordering
 * between the minimum, standard, maximum and notification values.
 */
namespace Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model
{
    /// <summary>
    /// DTO for diagnostic settings
    /// </summary>
    public class DiagnosticSetting
    {
        public bool ShouldEnableVendorDiagnosticInterface { get; set; }
        public bool ShouldEnableVendorAccounts { get; set; }
        public int DigitsDifferenceBetweenNotification { get; set; }
        public int DigitsMinimumDifference { get; set; }
        public int DigitsStandardDifference { get; set; }
        public int DigitsMaximumDifference { get; set; }
        public bool LockToolAfterPartSensor { get; set; }
        public bool SetStartReleaseAfterStartTightening { get; set; }
    }
}
