/*
 * Start modes numbered 0 to 3; only the first two are pinned explicitly.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum StartMode
    {
        StartIo = 0,
        StartFieldbus = 1,
        StartInternalLogic,
        StartScrewdriver
    }
}
