using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    /// <summary>
    /// Offers SecurityMode values as translated select options and display text, using keys from a
    /// static table filled once.
    /// </summary>
    public class SecurityModeProvider
    {
        private static readonly Dictionary<SecurityMode, string> Translations;

        static SecurityModeProvider()
        {
            Translations = new Dictionary<SecurityMode, string>();
            // The keys are used exactly as written here. Each must match an entry known to
            // EnumTranslationProvider.
            Translations.Add(SecurityMode.None, "SecurityAlgorithmNone");
            Translations.Add(SecurityMode.Sign, "SecurityAlgorithmSign");
            Translations.Add(SecurityMode.SignAndEncrypt, "SecurityAlgorithmSignAndEncrypt");
        }

        public IEnumerable<SelectListItem> All()
        {
            var returnValue = new List<SelectListItem>();
            foreach (var translation in Translations)
            {
                // The item value is the member name, such as "SignAndEncrypt", so posted values
                // follow enum names rather than numbers.
                var selectListItem = new SelectListItem(EnumTranslationProvider.Translate(translation.Value), translation.Key.ToString());
                returnValue.Add(selectListItem);
            }
            return returnValue;
        }

        public string Translate(SecurityMode value)
        {
            // A value with no entry throws KeyNotFoundException.
            var key = Translations[value];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
