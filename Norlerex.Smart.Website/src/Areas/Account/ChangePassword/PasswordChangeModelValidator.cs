/*
 * Validates the password-change form with FluentValidation. All three fields must be non-empty and
 * between the user password length bounds. These rules come on top of whatever
 * PasswordConfirmationValidator adds.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using FluentValidation;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Website.Areas.Account.ChangePassword
{
  public sealed class PasswordChangeModelValidator : PasswordConfirmationValidator<PasswordChangeViewModel>
  {
    

    public PasswordChangeModelValidator(ITranslationService translationService) : base(translationService)
    {
      // WithMessage applies only to the Length check just before it, so an empty old password
      // still gets the default NotEmpty message.
      RuleFor(x => x.OldPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength).WithMessage(translationService.Translate("ValidationIrregularChars"));
      RuleFor(x => x.NewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
      RuleFor(x => x.ConfirmNewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
    }
  }
}
