/*
 * Selects the none, fieldbus or network mode; FbNone is 0, so an unset mode is none.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public enum FieldbusMode
    {
        [EnumMember(Value = "fbNone")]
        FbNone,

        [EnumMember(Value = "fbFieldbus")]
        FbFieldbus,

        [EnumMember(Value = "fbNetwork")]
        FbNetwork
    }
}
