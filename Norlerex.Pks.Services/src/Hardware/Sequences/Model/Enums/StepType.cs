/*
 * Step kinds whose order matches the Union keys on ISequenceStep.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Enums
{
    public enum StepType
    {
        FastenPosition,
        ShowMessage
    }
}
