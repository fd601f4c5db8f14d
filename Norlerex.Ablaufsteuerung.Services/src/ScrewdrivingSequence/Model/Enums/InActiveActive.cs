/*
 * General on/off switch; Inactive is 0 and therefore the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum InActiveActive
    {
        Inactive,
        Active,
    }
}
