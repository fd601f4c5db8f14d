/*
 * Integer X, Y and Z position; ToString gives for example 1/2/3 for X=1, Y=2, Z=3.
 */
namespace Norlerex.Pks.Services.Hardware.ProcessData.WorldPositions
{
    public class WorldPositionDto
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }

        public override string ToString() => $"{this.X}/{this.Y}/{this.Z}";
    }
}
