/*
 * Status data object with one flag, IsFlashing, returned by GetFieldbusStatus.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public class FieldbusStatus
    {
        public bool IsFlashing { get; set; }
    }
}
