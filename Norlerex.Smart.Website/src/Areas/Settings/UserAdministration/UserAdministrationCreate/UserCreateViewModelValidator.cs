/*
 * Extends the password-match rule for new users. Both password fields are required and must lie
 * within the User password length bounds, and the user name is required within its own bounds.
 */
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using FluentValidation;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationCreate
{
    public sealed class UserCreateViewModelValidator : PasswordConfirmationValidator<UserCreateViewModel>
    {
        public UserCreateViewModelValidator(ITranslationService translationService) : base(translationService)
        {
            // Length bounds are inclusive, so a password of exactly MinPasswdLength characters
            // passes.
            RuleFor(x => x.NewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.ConfirmNewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.SelectedUserGroup).NotNull();
            RuleFor(x => x.UserName).NotEmpty().Length(User.MinLengthUserName, User.MaxLengthUserName);
        }
    }
}
