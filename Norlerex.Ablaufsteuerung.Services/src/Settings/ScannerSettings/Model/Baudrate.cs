/*
 * Five serial rates, each written as its plain number text, for example Baudrate9600 as 9600.
 * Baudrate9600 is 0, so an unset rate is the lowest.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    using System.Runtime.Serialization;

    public enum Baudrate
    {
        [EnumMember(Value = "9600")] Baudrate9600,

        [EnumMember(Value = "19200")] Baudrate19200,

        [EnumMember(Value = "38400")] Baudrate38400,

        [EnumMember(Value = "57600")] Baudrate57600,

        [EnumMember(Value = "115200")] Baudrate115200
    }
}
