/*
 * Picks the final or the maximum torque; FinalTorque is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum ResultValueGeneration
    {
        FinalTorque,
        MaximumTorque,
    }

}
