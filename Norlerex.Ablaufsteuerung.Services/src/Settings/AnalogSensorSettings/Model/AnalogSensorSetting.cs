namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.AnalogSensorSettings.Model
{
    /// <summary>
    /// Characteristic, offset and range are doubles, and nothing here limits them, so the device
    /// decides which values it accepts.
    /// </summary>
    public sealed class AnalogSensorSetting
    {
        public double AnalogSensorCharacteristic
        {
            get;
            set;
        }

        public double AnalogSensorOffset
        {
            get;
            set;
        }

        public double AnalogSensorRange
        {
            get;
            set;
        }
    }
}
