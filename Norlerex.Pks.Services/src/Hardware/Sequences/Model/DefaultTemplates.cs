/*
 * Sequence-wide defaults for which coordinates are evaluated, the position tolerance and the
 * RetryOnNio settings; the MessagePack integer keys fix each field's slot in the binary form.
 */
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    [MessagePackObject]
    public class DefaultTemplates
    {
        [Key(0)]
        public bool InterpretXCoordinate { get; set; }

        [Key(1)]
        public bool InterpretYCoordinate { get; set; }

        [Key(2)]
        public bool InterpretZCoordinate { get; set; }

        [Key(3)]
        public Enums.PositionTolerance PositionTolerance { get; set; }

        [Key(4)]
        public RetryOnNio RetryOnNio { get; set; }
    }
}
