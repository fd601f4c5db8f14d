/*
 * Main direction, written as right or left; Right is 0, so unset means right.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    using System.Runtime.Serialization;

    public enum MainDirection
    {
        [EnumMember(Value = "right")] Right,

        [EnumMember(Value = "left")] Left
    }
}
