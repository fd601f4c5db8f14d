/*
 * Four beeper choices with camel-case texts such as onlyOnNok; Never is 0 and the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model
{
    public enum BeeperValues
    {
        [EnumMember(Value = "never")] Never,

        [EnumMember(Value = "always")] Always,

        [EnumMember(Value = "onlyOnOk")] OnlyOnOk,

        [EnumMember(Value = "onlyOnNok")] OnlyOnNok
    }
}
