/*
 * Defines one sequence parameter by name, description, default value and unit, each held as text,
 * and ParameterMetaData copies these four values.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class ScrewdrivingSequenceParameterDefinition
    {
        public string ParameterName { get; set; }

        public string Description { get; set; }

        public string DefaultValue { get; set; }

        public string Unit { get; set; }
    }

}
