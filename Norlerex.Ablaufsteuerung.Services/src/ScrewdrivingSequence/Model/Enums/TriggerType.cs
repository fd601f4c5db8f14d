/*
 * Digital or analog trigger; Digital is 0 and the default value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum TriggerType
    {
        Digital,
        Analog,
    }
}
