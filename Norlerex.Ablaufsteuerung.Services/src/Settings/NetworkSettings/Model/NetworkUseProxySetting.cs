/*
 * Active is declared first, so Active is 0 and the default, unlike most switches.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    using System.Runtime.Serialization;

    public enum NetworkUseProxySetting
    {
        [EnumMember(Value = "active")] Active,

        [EnumMember(Value = "inactive")] Inactive
    }
}
