/*
 * Holds a user for display-only pages such as the delete confirmation. ToViewModel copies the
 * user's fields and translates the active flag into text when the model is built. The group name
 * is translated again on every read of TranslatedUserGroup.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure
{
    public sealed class ReadOnlyUserViewModel
    {
        public string UserId { get; set; }

        [LocalizedDisplayName("CommonUserName")]
        public string UserName { get; set; }

        [LocalizedDisplayName("UserGroup")]
        public UserGroup UserGroup { get; set; }

        /// <summary>
        /// Computed from UserGroup through the static translation service on each read, so it
        /// always matches whatever group is currently set.
        /// </summary>
        [LocalizedDisplayName("UserAdministrationUserGroups")]
        public string TranslatedUserGroup => UserGroupTranslationService.Translate(UserGroup);

        [LocalizedDisplayName("UserAdministrationUserActiveBoolean")]
        public bool IsUserActive { get; set; }

        [LocalizedDisplayName("UserAdministrationUserActive")]
        public string IsUserActiveString { get; set; }

        public bool IsEditable { get; set; }

        /// <summary>
        /// Throws NullReferenceException when user is null. The active text uses one of two
        /// translation keys chosen by IsUserActive; for example, true picks the "active" key.
        /// </summary>
        public static ReadOnlyUserViewModel ToViewModel(User user, ITranslationService translationService)
        {
            return new ReadOnlyUserViewModel
            {
                UserId = user.UserId,
                UserName = user.UserName,
                UserGroup = user.UserGroup,
                IsUserActive = user.IsUserActive,
                IsEditable = user.IsEditable,
                IsUserActiveString = user.IsUserActive
                    ? translationService.Translate("UserAdministrationOverviewUserActive")
                    : translationService.Translate("UserAdministrationOverviewUserInactive"),
            };
        }
    }
}
