/*
 * Switch for angle supervision; Inactive is 0 and so the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum AngleSupervisionActivation
    {
        Inactive,
        Active
    }
}
