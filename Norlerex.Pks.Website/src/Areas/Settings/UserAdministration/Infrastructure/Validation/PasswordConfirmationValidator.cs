/*
 * Provides a shared validator base for forms with a new password and a confirmation. It requires
 * the confirmation to equal the new password and reports a mismatch with a translated message,
 * while derived validators add their own rules.
 */
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.Validation
{
    public interface IPasswordConfirmation
    {
        string NewPassword { get; set; }
        string ConfirmNewPassword { get; set; }
    }

    public class PasswordConfirmationValidator<T> : AbstractValidator<T>
        where T : IPasswordConfirmation
    {
        public PasswordConfirmationValidator(ITranslationService translationService)
        {
            RuleFor(x => x.NewPassword);

            RuleFor(x => x.ConfirmNewPassword).Equal(x => x.NewPassword).WithMessage(translationService.Translate("ValidationConfirmPasswordDoesNotMatchNewPassword"));
        }
    } 
}
