/*
 * Plain data holder for tool calibration, limit, brightness and factor values, which
 * ToolSettingsService reads and posts as one whole object; nothing here checks ranges, so any
 * limits are left to the receiving side.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ToolSettings.Model
{
    public sealed class ToolSetting
    {
        public decimal MotorCurrentCalibrationValue { get; set; }

        public int HallsensorLowerLimit { get; set; }

        public int HallsensorUpperLimit { get; set; }

        public int MaintenanceInterval { get; set; }

        public decimal MinimalTorqueCalibratedRange { get; set; }

        public decimal MaximalTorqueCalibratedRange { get; set; }

        public int LedBrightness1 { get; set; }

        public int LedBrightness2 { get; set; }

        public int Torquefactor { get; set; }

        public decimal MomentCorrectionFactor { get; set; }
    }
}
