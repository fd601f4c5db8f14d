/*
 * Start-enable modes numbered 0 to 2 in declared order.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum StartEnableMode
    {
        SEInputs = 0,
        SEFieldbus,
        SEInternalLogic
    }
}
