/*
 * Trigger signal level; Low is 0 and therefore the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum TriggerSignal
    {
        Low,

        High
    }
}
