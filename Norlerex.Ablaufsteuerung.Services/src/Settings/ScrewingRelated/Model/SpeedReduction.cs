/*
 * A two-state switch for speed reduction, stored as 0 or 1.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum SpeedReduction
    {
        Inactive = 0,
        Active = 1
    }
}
