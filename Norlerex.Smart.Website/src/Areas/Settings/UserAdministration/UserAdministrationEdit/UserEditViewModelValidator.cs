/*
 * Adds length rules for the edit form on top of the password-match rule. Unlike creation, the
 * passwords are not required.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using FluentValidation;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationEdit
{
    public sealed class UserEditViewModelValidator : PasswordConfirmationValidator<UserEditViewModel>
    {
        public UserEditViewModelValidator(ITranslationService translationService) : base(translationService)
        {
            // FluentValidation's Length skips null, so a missing password passes; a password that
            // is given must lie within the inclusive bounds.
            RuleFor(x => x.NewPassword).Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.ConfirmNewPassword).Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.UserName).NotEmpty().Length(User.MinLengthUserName, User.MaxLengthUserName);
        }
    }
}
