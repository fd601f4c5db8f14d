/*
 * Output reset choice; WithoutReset is 0 and therefore the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum ResetOutPortType
    {
        WithoutReset,

        WithAutomaticReset
    }
}
