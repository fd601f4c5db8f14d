/*
 * Validates a posted SequenceSetting with FluentValidation through one custom rule on
 * ActiveSequenceIdentifier. The rule applies only when the operating mode is SequenceController
 * and an identifier is given. In that case it checks through ISequenceDbService that the sequence
 * exists and is marked valid for that mode, and it adds translated failure messages when it is
 * not.
 */
using System;
using FluentValidation;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Core.Internationalisation.Language;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Api
{
    public sealed class SequenceSettingsValidation : AbstractValidator<SequenceSetting>
    {
        private readonly ISequenceDbService SequenceDbService;
        private readonly ITranslationService TranslationService;

        public SequenceSettingsValidation(ISequenceDbService sequenceDbService, ITranslationService translationService)
        {
            SequenceDbService = sequenceDbService;
            TranslationService = translationService;

            RuleFor(x => x.ActiveSequenceIdentifier)
            .Custom((activeSequenceIdentifier, context) =>
            {
                // The rule ignores the property value it receives and reads the whole instance
                // from the context, because it also needs OperatingMode; Wait blocks until the
                // check completes.
                ValidateSequenceExist(context).Wait();
            });
        }

        private async Task ValidateSequenceExist(ValidationContext<SequenceSetting> context)
        {
            // Any exception raised during the check is caught and dropped, and the rule then adds
            // no failure for that call.
            try
            {
                var viewModel = context.InstanceToValidate;

                if (viewModel.OperatingMode != OperatingMode.SequenceController || viewModel.ActiveSequenceIdentifier == null)
                    return;

                var sequence = SequenceDbService.Get(viewModel.ActiveSequenceIdentifier.Value);

                if (sequence is null)
                {
                    context.AddFailure(TranslationService.Translate("SequenceIdDoesNotExist"));
                    return;
                }

                // A sequence that is found still fails when its SequenceIsValidForOperationMode
                // holds any other mode, and this produces a second, distinct message.
                if (sequence.SequenceIsValidForOperationMode != OperatingMode.SequenceController)
                    context.AddFailure(TranslationService.Translate("SequenceIdIsNotValidForAstOperationMode"));
            }

            catch (Exception)
            { }
        }
    }
}
