/*
 * Switch for direction change; Inactive is 0 and so the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum DirectionChange
    {
        Inactive,
        Active
    }
}
