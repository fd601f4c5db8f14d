/*
 * A single error kind; Error is 0, the only value and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum ScrewdrivingSequenceErrorTypes
    {
        Error
    }
}
