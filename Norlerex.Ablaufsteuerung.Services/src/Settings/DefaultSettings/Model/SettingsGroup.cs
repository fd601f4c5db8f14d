/*
 * Lists the eight settings groups that RestoreDefaultSettingsForGroup accepts. Each EnumMember
 * gives the lowercase text used by a serializer that honors it, such as industry40 for Industry40.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model
{
    public enum SettingsGroup
    {
        [EnumMember(Value = "general")]
        General,

        [EnumMember(Value = "barcode")]
        Barcode,

        [EnumMember(Value = "network")]
        Network,

        [EnumMember(Value = "users")]
        Users,

        [EnumMember(Value = "security")]
        Security,

        [EnumMember(Value = "fieldbus")]
        Fieldbus,

        [EnumMember(Value = "documentation")]
        Documentation,

        [EnumMember(Value = "industry40")]
        Industry40
    }

}
