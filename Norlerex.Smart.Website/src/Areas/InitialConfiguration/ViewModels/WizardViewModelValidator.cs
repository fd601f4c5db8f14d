using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;

public class WizardViewModelValidator : AbstractValidator<WizardViewModel>
{
    public WizardViewModelValidator(ITranslationService translationService)
    {
        RuleFor(x => x.DeviceName)
            .NotEmpty()
            .MaximumLength(WizardViewModel.MaxLengthDeviceName);

        RuleFor(x => x.Password)
            .NotEmpty()
            .Length(4, 20);

        RuleFor(x => x.ConfirmPassword)
            .NotEmpty()
            .Length(4, 20);

        RuleFor(x => x.ConfirmPassword)
            .MaximumLength(100)
            .Equal(x => x.Password).WithMessage(translationService.Translate("ValidationConfirmPasswordDoesNotMatchNewPassword"));
    }
}
