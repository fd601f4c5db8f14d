/*
 * Switch written as inactive or active; Inactive is 0, the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public enum FbBootp
    {
        [EnumMember(Value = "inactive")] Inactive,

        [EnumMember(Value = "active")] Active
    }
}
