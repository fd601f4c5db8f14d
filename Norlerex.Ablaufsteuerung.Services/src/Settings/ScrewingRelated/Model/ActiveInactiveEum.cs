/*
 * Switch written as inactive or active; Inactive is 0 and so the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum ActiveInactiveEum
    {
        [EnumMember(Value = "inactive")]
        Inactive,

        [EnumMember(Value = "active")]
        Active
    }
}
