/*
 * Switch serialized as inactive or active; Inactive is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    using System.Runtime.Serialization;

    public enum FbDhcp
    {
        [EnumMember(Value = "inactive")] Inactive,

        [EnumMember(Value = "active")] Active
    }
}
