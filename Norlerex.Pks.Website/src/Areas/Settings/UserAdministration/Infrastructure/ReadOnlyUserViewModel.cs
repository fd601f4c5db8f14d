/*
 * Holds a display-only view of a user, built from a User by ToViewModel, with the group and active
 * state also given as translated text. The validator requires only UserId, which is what a posted
 * delete form needs.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure
{
    public sealed class ReadOnlyUserViewModelValidator : AbstractValidator<ReadOnlyUserViewModel>
    {
        public ReadOnlyUserViewModelValidator()
        {
            RuleFor(x => x.UserId).NotEmpty();
        }
    }

    public sealed class ReadOnlyUserViewModel
    {
        public string UserId { get; set; }
        [LocalizedDisplayName("CommonUserName")]
        public string UserName { get; set; }
        [LocalizedDisplayName("UserGroup")]
        public UserGroup UserGroup { get; set; }
        [LocalizedDisplayName("UserAdministrationUserGroups")]
        public string TranslatedUserGroup => UserGroupTranslationService.Translate(UserGroup);

        [LocalizedDisplayName("UserAdministrationUserActiveBoolean")]
        public bool IsUserActive { get; set; }
        /// <summary>
        /// This is filled only by ToViewModel; an instance built in any other way, or bound from a
        /// post, leaves it null unless the form sends it.
        /// </summary>
        [LocalizedDisplayName("UserAdministrationUserActive")]
        public string IsUserActiveString { get; set; }

        public bool IsEditable { get; set; }

        /// <summary>
        /// Copies the user's fields and picks one of two translation keys for the active-state text
        /// from IsUserActive. For example, an inactive user gets the text for
        /// "UserAdministrationOverviewUserInactive".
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
                IsUserActiveString = user.IsUserActive ? translationService.Translate("UserAdministrationOverviewUserActive") : translationService.Translate("UserAdministrationOverviewUserInactive")
            };
        }
    }
}
