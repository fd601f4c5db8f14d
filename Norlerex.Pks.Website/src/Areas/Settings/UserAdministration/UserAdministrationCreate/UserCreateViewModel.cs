/*
 * Backs the create-user form. The constructor fills the selectable groups and defaults new users
 * to active and editable. ToModel turns the form into a User with no UserId and an empty ApiToken;
 * the password is not part of it and is passed separately by the controller. The validator adds
 * required fields and length limits on top of the shared password-match rule.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using System.ComponentModel.DataAnnotations;

using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationCreate
{
    public sealed class UserCreateViewModel : IPasswordConfirmation
    {
        public UserCreateViewModel()
        {
            // The group list is rebuilt from VisibleUserGroups every time an instance is
            // constructed, including when a posted form is bound, so it never depends on what the
            // browser sends back.
            var visibleUserGroups = new VisibleUserGroups();
            SelectableUserGroups = visibleUserGroups.Groups;

            IsUserActive = true;
            IsEditable = true;
        }

        public bool IsEditable { get; set; }

        [LocalizedDisplayName("CommonUserName")]
        public string UserName { get; set; }

        [LocalizedDisplayName("UserAdministrationUserGroup")]
        public UserGroup SelectedUserGroup { get; set; }
            
        /// <summary>
        /// This is read-only and set only in the constructor; the chosen group comes back through
        /// SelectedUserGroup.
        /// </summary>
        public IList<UserGroup> SelectableUserGroups { get; }
            
        [LocalizedDisplayName("UserAdministrationUserActiveBoolean")]
        public bool IsUserActive { get; set; }

        [DataType(DataType.Password)]
        [LocalizedDisplayName("CommonNewPassword")]
        public string NewPassword { get; set; }

        [DataType(DataType.Password)]
        [LocalizedDisplayName("CommonConfirmedPassword")]
        public string ConfirmNewPassword { get; set; }

        /// <summary>
        /// UserId is left unset and the API token starts empty; the password is not copied and must
        /// be applied through ChangePassword afterwards.
        /// </summary>
        public User ToModel()
        {
            return new User
            {
                UserGroup = SelectedUserGroup,
                UserName = UserName,
                IsUserActive = IsUserActive,
                IsEditable = IsEditable,
                ApiToken = string.Empty
            };
        }
    }

    /// <summary>
    /// The base constructor adds the confirmation-equals-password rule first; these rules add
    /// NotEmpty and length bounds. A password shorter than User.MinPasswdLength fails here even
    /// when both fields match.
    /// </summary>
    public sealed class UserCreateViewModelValidator : PasswordConfirmationValidator<UserCreateViewModel>
    {
        public UserCreateViewModelValidator(ITranslationService translationService) : base(translationService)
        {
            RuleFor(x => x.NewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.ConfirmNewPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.SelectedUserGroup).NotNull();
            // User names must be present and within the User.MinLengthUserName to
            // User.MaxLengthUserName range.
            RuleFor(x => x.UserName).NotEmpty().Length(User.MinLengthUserName, User.MaxLengthUserName);
        }
    }
}
