/*
 * A single mode, Manual, serialized as the text manual.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings.Model
{
    using System.Runtime.Serialization;

    public enum DateTimeMode
    {
        [EnumMember(Value = "manual")] Manual,
    }
}
