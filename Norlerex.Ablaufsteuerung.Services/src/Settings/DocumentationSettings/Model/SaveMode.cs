/*
 * Save mode written as onlyNok or always; OnlyNok is 0 and so the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings.Model
{
    using System.Runtime.Serialization;

    public enum SaveMode
    {
        [EnumMember(Value = "onlyNok")] OnlyNok,

        [EnumMember(Value = "always")] Always
    }

}
