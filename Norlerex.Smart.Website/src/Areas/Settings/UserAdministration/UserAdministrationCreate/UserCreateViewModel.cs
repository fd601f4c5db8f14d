/*
 * Binds the create-user form. The constructor sets the group choices and makes a new user active
 * and editable by default. ToModel turns the form into a User with an empty API token, while the
 * two password fields stay on the view model for the shared confirmation validator.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.Validation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using UserGroup = Norlerex.Smart.Services.Hardware.Settings.Users.Model.UserGroup;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationCreate
{
    public sealed class UserCreateViewModel : IPasswordConfirmation
    {
        public UserCreateViewModel()
        {
            // Each construction, including one made by model binding, fills this list from
            // VisibleUserGroups, because the property has no setter.
            SelectableUserGroups = new VisibleUserGroups().Groups;
            // New users start active and editable unless the form posts other values.
            IsUserActive = true;
            IsEditable = true;
        }
        public bool IsEditable { get; set; }

        [LocalizedDisplayName("CommonUserName")]
        public string UserName { get; set; }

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
        /// UserId and the password fields are not copied. The User gets only the group, the name,
        /// the active and editable flags and an empty ApiToken.
        /// </summary>
        public User ToModel()
        {
            return new User
            {
                UserGroup = SelectedUserGroup,
                UserName = UserName,
                IsUserActive = IsUserActive,
                IsEditable = IsEditable,
                ApiToken = string.Empty,
            };
        }
    }
}
