/*
 * Validates the barcode delete confirmation. ConfirmDeleteAction must be non-empty and must equal
 * the translated "DeleteMoniker" text in upper case for the current culture. Both rules show the
 * same translated prompt when they fail.
 */
using System.Globalization;
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeDelete.Models
{
    public class DeleteBarcodeViewModelValidator : AbstractValidator<DeleteBarcodeViewModel>
    {
        private readonly ITranslationService TranslationService;

        public DeleteBarcodeViewModelValidator(ITranslationService translationService)
        {
            TranslationService = translationService;

            SetEmptyRules();
        }

        private void SetEmptyRules()
        {
            var confirmEmptyField = TranslationService.Translate("EnterSecurityQuestion");

            // The expected word is translated and upper-cased once, when the validator is built,
            // so it follows the culture that is current at that moment.
            RuleFor(x => x.ConfirmDeleteAction)
                .Equal(TranslationService.Translate("DeleteMoniker").ToUpper(CultureInfo.CurrentCulture))
                .WithMessage(confirmEmptyField)
                .NotEmpty()
                .WithMessage(confirmEmptyField);
        }
    }
}
