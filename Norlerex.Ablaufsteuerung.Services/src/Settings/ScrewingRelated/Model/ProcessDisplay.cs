/*
 * Three process displays numbered from zero, so ProcessDisplay1 is 0.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum ProcessDisplay
    {
        ProcessDisplay1 = 0,
        ProcessDisplay2,
        ProcessDisplay3,
    }
}
