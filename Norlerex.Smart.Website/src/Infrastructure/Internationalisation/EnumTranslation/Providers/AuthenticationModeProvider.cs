/*
 * Offers AuthenticationMode values as translated text. It serves both a single value and the full
 * list of options for a select element.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public class AuthenticationModeProvider
    {
        private static readonly Dictionary<AuthenticationMode, string> Translations;

        static AuthenticationModeProvider()
        {
            Translations = new Dictionary<AuthenticationMode, string>();
            Translations.Add(AuthenticationMode.Anonymous, "AuthenticationModeAnonymous");
            Translations.Add(AuthenticationMode.ByCredentials, "AuthenticationModeByCredentials");
            Translations.Add(AuthenticationMode.ByCertificate, "AuthenticationModeByCertificate");
        }

        public IEnumerable<SelectListItem> All()
        {
            // The texts are translated on each call, so the list follows the language active at
            // that moment.
            var returnValue = new List<SelectListItem>();
            foreach (var translation in Translations)
            {
                // The item value is the enum member name, for example "ByCredentials". Enum model
                // binding accepts that name, and renaming a member changes the posted value.
                var selectListItem = new SelectListItem(EnumTranslationProvider.Translate(translation.Value), translation.Key.ToString());
                returnValue.Add(selectListItem);
            }
            return returnValue;
        }

        public string Translate(AuthenticationMode value)
        {
            // Only the three modes added above are accepted. Any other value throws
            // KeyNotFoundException.
            var key = Translations[value];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
