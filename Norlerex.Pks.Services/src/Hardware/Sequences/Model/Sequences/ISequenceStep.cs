/*
 * Defines the common shape of a sequence step, which MessagePack serializes polymorphically.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using MessagePack;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences
{
    /// <summary>
    /// Union keys 0 and 1 identify the concrete type in serialized data, so existing keys must keep
    /// their numbers.
    /// </summary>
    [Union(0, typeof(SequenceFastenPosition))]
    [Union(1, typeof(SequenceShowMessage))]
    public interface ISequenceStep
    {
        StepType StepType { get; }
        string DisplayName { get; set; }
        bool ShouldOverWriteDefaultTemplate { get; set; }
        DefaultTemplates OverwriteDefaultTemplate { get; set; }
    }
}
