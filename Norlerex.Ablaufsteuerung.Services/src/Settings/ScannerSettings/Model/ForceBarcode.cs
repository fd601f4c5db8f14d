/*
 * Switch serialized as inactive or active; Inactive is 0, so unset means inactive.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public enum ForceBarcode
    {
        [EnumMember(Value = "inactive")]
        Inactive,

        [EnumMember(Value = "active")]
        Active
    }
}
