/*
 * Two-state flag: Inactive is 0 and Active is 1.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum StartEnable
    {
        Inactive = 0,
        Active
    }
}
