/*
 * The editable program: a title, a sequence number with its allowed range, and steps whose child
 * nodes hold the settings. HasErrors collects errors from the program and its steps. Before a
 * save, PrepareForSave turns enum values shown in translated form back into language keys.
 * InternalLogicService then serializes the program and posts it.
 */
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Attributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class InternalLogicCurrentProgram
    {
        public InternalLogicCurrentProgram()
        {
            SequenceSteps = new List<SequenceStep>();
            Errors = new List<Error>();
        }

        public string InternalLogicSequenceId { get; set; }

        /// <summary>
        /// A step reports errors only through its children, so this is true when any child node or
        /// the program itself has errors.
        /// </summary>
        public bool HasErrors => SequenceSteps.Any(x => x.HasErrors) || Errors.Any();

        public List<Error> Errors { get; set; }

        [LocalizedDisplayName("SequenzTitle")]
        public string SequenceTitle { get; set; }

        public SequenceNumber SequenceNumber { get; set; }

        public List<SequenceStep> SequenceSteps { get; }

        /// <summary>
        /// Only the direct children of each step are visited, not deeper nested nodes. It assumes
        /// PossibleValuesTranslated and PossibleValuesLanguageKeys are parallel lists. Example:
        /// translated ["On","Off"], keys ["KeyOn","KeyOff"] and ActualValue "off" give index 1, so
        /// the value becomes "KeyOff" if IsTheSameIgnoreCase matches regardless of case. A value
        /// found in neither list stays unchanged. Calling it twice is harmless only if a key never
        /// also matches a translated entry.
        /// </summary>
        public void PrepareForSave()
        {
            foreach (var validationDescription in SequenceSteps.SelectMany(x => x.Children).Select(x => x.ValueDescription))
            {
                if (validationDescription != null && !string.IsNullOrWhiteSpace(validationDescription.ActualValue) && validationDescription.DataType == DataTypes.Enum)
                {
                    var indexOfValue = validationDescription.PossibleValuesTranslated.FindIndex(x => x.IsTheSameIgnoreCase(validationDescription.ActualValue));
                    if (indexOfValue >= 0)
                    {
                        validationDescription.ActualValue = validationDescription.PossibleValuesLanguageKeys[indexOfValue];
                    }
                }
            }
        }

        public override string ToString()
        {
            return $"InternalLogicSequenceId: {InternalLogicSequenceId}, " +
                   $"HasErrors: {HasErrors}, " +
                   $"SequenceNumber: {SequenceNumber}, " +
                   $"SequenceTitle: {SequenceTitle}; ";
        }
    }
}
