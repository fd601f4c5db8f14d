/*
 * Validates the setup wizard form. The device name must be non-empty and no longer than
 * WizardViewModel.MaxLengthDeviceName. Both password fields must be non-empty and within the User
 * password length bounds, and the confirmation must equal the password.
 */
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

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
            .Length(User.MinPasswdLength, User.MaxPasswdLength);

        RuleFor(x => x.ConfirmPassword)
            .NotEmpty()
            .Length(User.MinPasswdLength, User.MaxPasswdLength);

        // A separate chain on ConfirmPassword means WithMessage attaches only to the Equal check.
        // The message is translated once, when the validator is constructed.
        RuleFor(x => x.ConfirmPassword)
            .MaximumLength(100)
            .Equal(x => x.Password).WithMessage(translationService.Translate("ValidationConfirmPasswordDoesNotMatchNewPassword"));
    }
}
