/*
 * Selects which torque forms the final value; TotalTorque is the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum FinalValueDifferentialTorque
    {
        TotalTorque,
        DifferentialTorque
    }
}
