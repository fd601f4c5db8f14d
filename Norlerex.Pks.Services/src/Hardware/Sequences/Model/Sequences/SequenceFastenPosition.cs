/*
 * Fasten-position step of a sequence: optional screwdriver and toolbox program numbers, display
 * name, world and image positions, an override template and an image index. StepType always
 * returns FastenPosition, which SequenceJsonConverter and Sequence.CloneWithOptionalImages read to
 * tell step kinds apart.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    [MessagePackObject]
    public class SequenceFastenPosition : ISequenceStep
    {
        [Key(0)]
        public StepType StepType => StepType.FastenPosition;

        [Key(1)]
        public bool ShouldOverWriteDefaultTemplate { get; set; }

        [Key(2)]
        public int? ScrewdriverProgrammToUse { get; set; }

        [Key(3)]
        public int? ToolboxProgrammToUse { get; set; }

        [Key(4)]
        public string DisplayName { get; set; }

        [Key(5)]
        public WorldPosition WorldPosition { get; set; }

        [Key(6)]
        public ImagePosition ImagePosition { get; set; }

        [Key(7)]
        public DefaultTemplates OverwriteDefaultTemplate { get; set; }

        [Key(8)]
        public int UseImageAtPosition { get; set; }
    }
}
