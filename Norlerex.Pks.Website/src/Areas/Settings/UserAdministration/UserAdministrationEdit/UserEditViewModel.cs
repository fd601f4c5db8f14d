/*
 * Backs the user edit form and maps between a User and the form in both directions. ToViewModel
 * fills the form and leaves the password fields empty. ToModel copies the fields back, including
 * UserId, so the save targets the existing user. The validator checks password lengths and the
 * user name on top of the shared confirmation-match rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationEdit
{
    public sealed class UserEditViewModel : IPasswordConfirmation
    {
        /// <summary>
        /// The selectable groups are filled on every construction, including when a posted form is
        /// bound.
        /// </summary>
        public UserEditViewModel()
        {
            var visibleUserGroups = new VisibleUserGroups();
            SelectableUserGroups = visibleUserGroups.Groups;
        }

        /// <summary>
        /// This is derived from IsEditable and has no setter, so it always holds the opposite
        /// value.
        /// </summary>
        public bool ReadOnly => !IsEditable;
        public bool IsEditable { get; set; }
        /// <summary>
        /// The controller reads this to decide whether to call ChangePassword; null and "" both
        /// give false.
        /// </summary>
        public bool IsPasswordSet => !String.IsNullOrEmpty(NewPassword);
        public string UserId { get; set; }

        [LocalizedDisplayName("CommonUserName")]
        public string UserName { get; set; }
        
        [LocalizedDisplayName("UserAdministrationEditApiToken")]
        public string ApiToken { get; set; }

        [LocalizedDisplayName("UserAdministrationUserGroup")]
        public UserGroup SelectedUserGroup { get; set; }
            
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
        /// UserId is kept so the update applies to the existing record, and ApiToken is taken from
        /// the form. The password is not copied and must be changed through the user service.
        /// </summary>
        public User ToModel()
        {
            return new User
            {
                IsEditable = IsEditable,
                IsUserActive = IsUserActive,
                UserId = UserId,
                UserName = UserName,
                ApiToken = ApiToken,
                UserGroup = SelectedUserGroup,         
            };
        }

        /// <summary>
        /// NewPassword and ConfirmNewPassword stay null here, so a freshly loaded form has no
        /// password set.
        /// </summary>
        public static UserEditViewModel ToViewModel(User user)
        {
            return new UserEditViewModel
            {
                IsEditable = user.IsEditable,
                IsUserActive = user.IsUserActive,
                UserId = user.UserId,
                UserName = user.UserName,
                ApiToken = user.ApiToken,
                SelectedUserGroup = user.UserGroup
            };
        }
    }

    /// <summary>
    /// The password rules are only Length checks with no NotEmpty, and FluentValidation's Length
    /// rule accepts null. A form left with blank password fields therefore passes, IsPasswordSet is
    /// false, and the controller skips ChangePassword.
    /// </summary>
    public sealed class UserEditViewModelValidator : PasswordConfirmationValidator<UserEditViewModel>
    {
        public UserEditViewModelValidator(ITranslationService translationService) : base(translationService)
        {
            RuleFor(x => x.NewPassword).Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.ConfirmNewPassword).Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.UserName).NotEmpty().Length(User.MinLengthUserName, User.MaxLengthUserName);
        }
    }
}
