/*
 * Adds failures to a FluentValidation context for a whole sequence. Each FastenPosition step is
 * checked for a positive screwdriver program, and, when toolbox support is on, for a toolbox
 * program from 1 to 7. These failures carry a 1-based step number. After the loop, message steps
 * and toolbox support are each rejected when PositionMode is AnyOrder.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.OperatingModeValidation
{
    public static class SequenceControllerValidation
    {
        public static void Validate(OperatingMode mode, Sequence sequence,
            ValidationContext<Sequence> context, ITranslationService translationService)
        {
            var messageFound = false;
            for (var i = 0; i < sequence.SequenceSteps.Count; i++)
            {
                var step = sequence.SequenceSteps[i];
                if (step.StepType == StepType.FastenPosition)
                {
                    // The cast relies on StepType matching the step's concrete type. A step marked
                    // FastenPosition that is another type throws InvalidCastException.
                    var asObject = (SequenceFastenPosition) step;
                    // i + 1 makes the number 1-based: the step at i = 2 is reported as step 3.
                    // With toolbox support on, a bad toolbox program fails both checks, so that
                    // step gets both failures.
                    if (!IsScrewdriverProgramValid(sequence, asObject)) context.AddFailure(translationService.Translate("AstModeProgramInvalid", i + 1));
                    if (!IsToolBoxProgramValid(sequence, asObject)) context.AddFailure(translationService.Translate("AstModeToolboxInvalid", i + 1));
                }
                else if (step.StepType == StepType.ShowMessage)
                {
                    messageFound = true;
                }
            }

            // The flag gives one failure however many message steps exist. Message steps are
            // allowed in other position modes.
            if (messageFound && sequence.PositionMode == PositionMode.AnyOrder)
                context.AddFailure(translationService.Translate("DisplayMessageNotAllowed"));

            if (sequence.EnableToolBoxSupport && sequence.PositionMode == PositionMode.AnyOrder)
                context.AddFailure(translationService.Translate("ToolboxNotAllowedInRandomMode"));
        }

        private static bool IsScrewdriverProgramValid(Sequence sequence, SequenceFastenPosition asObject)
        {
            // A program of 0 counts as unset, the same as null.
            if (asObject.ScrewdriverProgrammToUse == null || asObject.ScrewdriverProgrammToUse <= 0)
                return false;

            if (sequence.EnableToolBoxSupport)
                if (asObject.ToolboxProgrammToUse == null ||
                    asObject.ToolboxProgrammToUse <= 0 || asObject.ToolboxProgrammToUse > 7)
                    return false;

            return true;
        }

        private static bool IsToolBoxProgramValid(Sequence sequence, SequenceFastenPosition asObject)
        {
            // Example: 7 passes and 8 or 0 fails. Without toolbox support the value is not checked
            // at all.
            if (sequence.EnableToolBoxSupport)
                if (asObject.ToolboxProgrammToUse == null ||
                    asObject.ToolboxProgrammToUse <= 0 || asObject.ToolboxProgrammToUse > 7)
                    return false;

            return true;
        }
    }
}
