/*
 * Describes one sequence parameter by name, description, default value and unit, all held as
 * strings, and can be filled by copying a ScrewdrivingSequenceParameterDefinition.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class ParameterMetaData
    {
        public ParameterMetaData() { }

        /// <summary>
        /// Copies the four strings as they are, and a null definition throws
        /// NullReferenceException.
        /// </summary>
        public ParameterMetaData(ScrewdrivingSequenceParameterDefinition defition)
        {
            DefaultValue = defition.DefaultValue;
            ParameterName = defition.ParameterName;
            Description = defition.Description;
            Unit = defition.Unit;
        }

        public string ParameterName { get; set; }

        public string Description { get; set; }

        public string DefaultValue { get; set; }

        public string Unit { get; set; }
    }

}
