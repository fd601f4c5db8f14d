/*
 * Plain data for an offset gear's settings: availability, gear ratio, efficiency and direction
 * change.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.OffsetGearSettings.Model
{
    public sealed class OffsetGearSetting
    {
        public bool Available { get; set; }

        public decimal GearRadio { get; set; }

        public int Efficiency { get; set; }

        public bool DirectionChange { get; set; }
    }
}
