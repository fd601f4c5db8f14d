/*
 * Chooses the seat point or the final value; SeatPointValue is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum FinalValueHeadDetection
    {
        SeatPointValue,
        FinalValue,
    }
}
