/*
 * Plausibility switch; Inactive is 0, so unset fields read as off.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum Plausibility
    {
        Inactive,
        Active,
    }
}
