/*
 * Rejects ShowMessage steps in a sequence. It scans the steps in order and adds one translated
 * DisplayMessageNotAllowed failure to the FluentValidation context at the first message step it
 * finds.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.OperatingModeValidation
{
    public static class ExternalControllerValidation
    {
        public static void Validate(Sequence sequence, ValidationContext<Sequence> context,
            ITranslationService translationService)
        {
            foreach (var step in sequence.SequenceSteps)
                if (step.StepType == StepType.ShowMessage)
                {
                    context.AddFailure(translationService.Translate("DisplayMessageNotAllowed"));
                    // Stops scanning, so a sequence with several message steps still gets only one
                    // failure.
                    break;
                }
        }
    }
}
