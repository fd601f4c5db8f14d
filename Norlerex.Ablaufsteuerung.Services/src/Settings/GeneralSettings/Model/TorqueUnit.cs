/*
 * Seven torque units whose texts keep the unit spelling; for example, Ftlb is written as ftlb and
 * Nm stays Nm. Nm is 0 and thus the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model
{
    using System.Runtime.Serialization;

    public enum TorqueUnit
    {
        [EnumMember(Value = "Nm")] Nm,

        [EnumMember(Value = "Ncm")] Ncm,

        [EnumMember(Value = "ftlb")] Ftlb,

        [EnumMember(Value = "inlb")] Inlb,

        [EnumMember(Value = "inoz")] Inoz,

        [EnumMember(Value = "kgm")] Kgm,

        [EnumMember(Value = "kgcm")] Kgcm
    }
}
