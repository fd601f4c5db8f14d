/*
 * Validates the delete confirmation: the typed text must be non-empty and equal the upper-cased
 * translation of "DeleteMoniker", otherwise the translated "EnterSecurityQuestion" message is
 * shown.
 */
using System.Globalization;
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Sequences.Delete.Models;

public class DeleteSequenceViewModelValidator : AbstractValidator<DeleteSequenceViewModel>
{
    private readonly ITranslationService TranslationService;

    public DeleteSequenceViewModelValidator(ITranslationService translationService)
    {
        TranslationService = translationService;
        SetEmptyRules();
    }

    private void SetEmptyRules()
    {
        var messageDeletionLockEntry = TranslationService.Translate("EnterSecurityQuestion");

        // Both translations are resolved once, when the validator is built, so the expected word
        // follows the culture current at that moment.
        RuleFor(x => x.ConfirmDeleteAction)
            .Equal(TranslationService.Translate("DeleteMoniker").ToUpper(CultureInfo.CurrentCulture))
            .WithMessage(messageDeletionLockEntry)
            .NotEmpty()
            .WithMessage(messageDeletionLockEntry);
    }
}
