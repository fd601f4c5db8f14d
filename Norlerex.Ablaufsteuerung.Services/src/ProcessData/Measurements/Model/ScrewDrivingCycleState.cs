/*
 * Cycle result with two states; Ok is 0 and is therefore the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model
{
    public enum ScrewDrivingCycleState
    {
        Ok,

        NOk
    }
}
