/*
 * Base validator that requires the confirmation to equal the new password; derived validators add
 * their own rules in their constructors.
 */
using FluentValidation;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation
{
    public class PasswordConfirmationValidator<T> : AbstractValidator<T> where T : IPasswordConfirmation
    {
        public PasswordConfirmationValidator(ITranslationService translationService)
        {
            RuleFor(x => x.NewPassword);
            // The message is translated once, when the validator is built. For example, "Secret1"
            // against "secret1" fails.
            RuleFor(x => x.ConfirmNewPassword).Equal(x => x.NewPassword).WithMessage(translationService.Translate("ValidationConfirmPasswordDoesNotMatchNewPassword"));
        }
    }
}
