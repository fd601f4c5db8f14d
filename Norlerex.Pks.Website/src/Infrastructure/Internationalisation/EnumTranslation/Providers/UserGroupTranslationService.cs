/*
 * Turns a UserGroup value into its translated name through a fixed table filled once in the static
 * constructor.
 */
using System.Collections.Generic;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public static class UserGroupTranslationService
    {
        private static readonly Dictionary<UserGroup, string> Translations;

        static UserGroupTranslationService()
        {
            Translations = new Dictionary<UserGroup, string>();

            Translations.Add(UserGroup.Operator, "UserGroupOperator");
            Translations.Add(UserGroup.Supervisor, "UserGroupSupervisor");
            Translations.Add(UserGroup.Expert, "UserGroupExpert");
            Translations.Add(UserGroup.NorlerexService, "UserGroupNorlerexService");
        }

        /// <summary>
        /// Covers Operator, Supervisor, Expert and NorlerexService; Expert, for example, looks up
        /// UserGroupExpert and translates that key. Any other value throws KeyNotFoundException.
        /// </summary>
        public static string Translate(UserGroup group)
        {
            var value = Translations[group];
            return value.Translate();
        }
    }
}
