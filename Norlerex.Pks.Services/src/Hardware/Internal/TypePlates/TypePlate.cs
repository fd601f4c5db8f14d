/*
 * Describes a device by serial number, with a use flag and an integer minimum and maximum for each
 * of the X, Y and Z axes.
 */
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Internal.TypePlates
{
    public class TypePlate
    {
        public string SerialNumber { get; set; }
        public bool UseZ { get; set; }
        public bool UseX { get; set; }
        public bool UseY { get; set; }

        public int MinXValue { get; set; }
        public int MinYValue { get; set; }
        public int MinZValue { get; set; }

        public int MaxXValue { get; set; }
        public int MaxYValue { get; set; }
        public int MaxZValue { get; set; }
    }
}
