/*
 * Base data object holding the fieldbus mode, fieldbus type and Ethernet type. The
 * protocol-specific settings classes derive from it.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public class FieldbusSettings
    {
        public FieldbusMode FieldbusMode { get; set; }

        public FbFieldbusType FieldbusFieldbusType { get; set; }

        public FbEthernetType FieldbusEthernetType { get; set; }


        /// <summary>Standardkonstruktor</summary>
        public FieldbusSettings()
        {
        }
    }
}
