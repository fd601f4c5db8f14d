/*
 * Chooses the average or the maximum value; AverageValue is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum FrictionValue
    {
        AverageValue,
        MaximumValue,
    }
}
