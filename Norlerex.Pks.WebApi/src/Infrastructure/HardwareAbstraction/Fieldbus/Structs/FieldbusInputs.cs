/*
 * Holds the four boolean inputs that ReadInputs returns from the fieldbus I/O handler.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs
{
    public class FieldbusInputs
    {
        public bool Heartbeat { get; set; }
        public bool IoLed { get; set; }
        public bool NioLed { get; set; }
        public bool ReadyLed { get; set; }
    }
}
