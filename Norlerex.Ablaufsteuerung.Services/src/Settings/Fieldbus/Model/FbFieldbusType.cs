/*
 * Fieldbus module kinds; FbNoFieldbusModule is 0 and therefore the default when unset.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    using System.Runtime.Serialization;

    public enum FbFieldbusType
    {
        [EnumMember(Value = "fbNoFieldbusModule")]
        FbNoFieldbusModule,

        [EnumMember(Value = "fbTypeProfibus")] FbTypeProfibus
    }
}
