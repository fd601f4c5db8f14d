/*
 * Sequence choice written as display, scanner or setup; Display is 0 and so the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings.Model
{
    using System.Runtime.Serialization;

    public enum InternalLogicSequenceChoice
    {
        [EnumMember(Value = "display")] Display,

        [EnumMember(Value = "scanner")] Scanner,

        [EnumMember(Value = "setup")] Setup
    }
}
