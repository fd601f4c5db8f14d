/*
 * Fieldbus settings variant that adds IP address, subnet, gateway and station name, all plain
 * strings with no format checks, to the inherited members.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public class FieldbusSettingsProfinet : FieldbusSettings
    {
        public string IpAddress { get; set; }

        public string Subnet { get; set; }

        public string Gateway { get; set; }

        public string StationName { get; set; }


        /// <summary>Standardkonstruktor</summary>
        public FieldbusSettingsProfinet()
        {
        }
    }
}
