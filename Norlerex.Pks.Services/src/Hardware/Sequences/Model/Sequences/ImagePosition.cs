/*
 * Integer X and Y coordinates of a step's position on an image.
 */
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    [MessagePackObject]
    public class ImagePosition
    {
        [Key(0)]
        public int X { get; set; }

        [Key(1)]
        public int Y { get; set; }
    }
}
