/*
 * Holds a heartbeat flag and three unsigned 16-bit values passed to WriteOutputs.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs
{
    public class FieldbusOutputs
    {
        public bool HeartBeat { get; set; }
        public ushort Angle { get; set; }
        public ushort Distance { get; set; }
        public ushort Z { get; set; }
    }
}
