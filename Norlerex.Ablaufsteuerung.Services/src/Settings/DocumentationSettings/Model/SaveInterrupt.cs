/*
 * Switch written as inactive or active; Inactive is 0 and so the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings.Model
{
    using System.Runtime.Serialization;

    public enum SaveInterrupt
    {
        [EnumMember(Value = "inactive")] Inactive,

        [EnumMember(Value = "active")] Active
    }
}
