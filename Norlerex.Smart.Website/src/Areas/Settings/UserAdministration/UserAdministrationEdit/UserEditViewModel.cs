/*
 * Binds the edit-user form and converts in both directions: ToViewModel copies six fields from a
 * User, and ToModel copies the same six back. The password fields exist only on the form and are
 * checked by the shared confirmation validator. IsPasswordSet and ReadOnly are derived from other
 * properties rather than bound.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using UserGroup = Norlerex.Smart.Services.Hardware.Settings.Users.Model.UserGroup;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationEdit
{
    public sealed class UserEditViewModel : IPasswordConfirmation
    {
        public UserEditViewModel()
        {
            // Filled on every construction, including one made by model binding, because the list
            // has no setter.
            SelectableUserGroups = new VisibleUserGroups().Groups;
        }

        /// <summary>
        /// Always the opposite of IsEditable; for example, IsEditable false gives ReadOnly true.
        /// </summary>
        public bool ReadOnly => !IsEditable;

        public bool IsEditable { get; set; }

        /// <summary>
        /// True only for a non-empty NewPassword; null and "" both count as not set.
        /// </summary>
        public bool IsPasswordSet => !string.IsNullOrEmpty(NewPassword);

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
        /// Builds a new User from the six bound fields; NewPassword and ConfirmNewPassword are not
        /// copied.
        /// </summary>
        public User ToModel()
        {
            var user = new User();
            user.IsEditable = IsEditable;
            user.IsUserActive = IsUserActive;
            user.UserId = UserId;
            user.UserName = UserName;
            user.ApiToken = ApiToken;
            user.UserGroup = SelectedUserGroup;
            return user;
        }

        /// <summary>
        /// Throws NullReferenceException when user is null. The password fields stay null, so
        /// IsPasswordSet is false on a freshly loaded model.
        /// </summary>
        public static UserEditViewModel ToViewModel(User user)
        {
            var viewModel = new UserEditViewModel();
            viewModel.IsEditable = user.IsEditable;
            viewModel.IsUserActive = user.IsUserActive;
            viewModel.UserId = user.UserId;
            viewModel.UserName = user.UserName;
            viewModel.ApiToken = user.ApiToken;
            viewModel.SelectedUserGroup = user.UserGroup;
            return viewModel;
        }
    }
}
