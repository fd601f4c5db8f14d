/*
 * Serial parity written as none, even or odd; None is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    using System.Runtime.Serialization;

    public enum Parity
    {
        [EnumMember(Value = "none")] None,

        [EnumMember(Value = "even")] Even,

        [EnumMember(Value = "odd")] Odd
    }
}
