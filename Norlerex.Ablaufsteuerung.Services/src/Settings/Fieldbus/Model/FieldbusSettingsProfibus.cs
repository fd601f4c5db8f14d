/*
 * Fieldbus settings variant that adds an integer ProfibusAddress to the inherited mode and type
 * members.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public class FieldbusSettingsProfibus : FieldbusSettings
    {
        public int ProfibusAddress { get; set; }


        /// <summary>Standardkonstruktor</summary>
        public FieldbusSettingsProfibus()
        {
        }
    }
}
