/*
 * Translates a UserGroup into display text through a static key table. It offers no select list,
 * so it only serves to show a group.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public static class UserGroupTranslationService
    {
        private static readonly Dictionary<UserGroup, string> Translations;

        static UserGroupTranslationService()
        {
            // Four groups are registered, and any group added to the enum needs its own entry
            // here.
            Translations = new Dictionary<UserGroup, string>();
            Translations.Add(UserGroup.Operator, "UserGroupOperator");
            Translations.Add(UserGroup.Supervisor, "UserGroupSupervisor");
            Translations.Add(UserGroup.Expert, "UserGroupExpert");
            Translations.Add(UserGroup.NorlerexService, "UserGroupNorlerexService");
        }

        public static string Translate(UserGroup group)
        {
            // The lookup throws KeyNotFoundException for a group without an entry rather than
            // falling back to its name.
            var key = Translations[group];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
