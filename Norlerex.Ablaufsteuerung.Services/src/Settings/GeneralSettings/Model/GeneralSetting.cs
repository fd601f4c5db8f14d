/*
 * Data object for device-wide general settings: name, serial number, system language, torque unit,
 * beeper, user admin provider and power level, all with public setters.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model
{
    public sealed class GeneralSetting
    {
        public string DeviceName { get; set; }


        public string DeviceSerialNumber { get; set; }


        public string SystemLanguage { get; set; }


        public TorqueUnit TorqueUnit { get; set; }


        public BeeperValues Beeper { get; set; }


        public UserAdminProvider UserAdminProvider { get; set; }


        public int DevicePowerLevel { get; set; }
    }
}
