/*
 * Three sources written in lower case: partsensor, fieldbus and internallogic. Partsensor is 0 and
 * the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public enum SourceResetBarcode
    {
        [EnumMember(Value = "partsensor")]
        Partsensor,

        [EnumMember(Value = "fieldbus")]
        Fieldbus,

        [EnumMember(Value = "internallogic")]
        Internallogic
    }
}
