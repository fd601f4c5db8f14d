/*
 * Tone switch written as inactive or active; Inactive is 0 and the default.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public enum FeedbackTone
    {
        [EnumMember(Value = "inactive")] Inactive,

        [EnumMember(Value = "active")] Active
    }
}
