/*
 * Six terminator choices. Each text carries the name followed by its hex code in parentheses, for
 * example LineFeed (0x0a), so the serialized form contains spaces and parentheses. LineFeed_0x0a
 * is 0 and therefore the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    using System.Runtime.Serialization;

    public enum Terminator
    {
        [EnumMember(Value = "LineFeed (0x0a)")]
        LineFeed_0x0a,

        [EnumMember(Value = "VerticalTab (0x0b)")]
        VerticalTab_0x0b,

        [EnumMember(Value = "FormFeed (0x0c)")]
        FormFeed_0x0c,

        [EnumMember(Value = "CarriageReturn (0x0d)")]
        CarriageReturn_0x0d,

        [EnumMember(Value = "ShiftOut (0x0e)")]
        ShiftOut_0x0e,

        [EnumMember(Value = "ShiftIn (0x0f)")]
        ShiftIn_0x0f
    }
}
