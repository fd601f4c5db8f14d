/*
 * Offers SecurityAlgorithm values as translated select options and display text. Both uses read
 * one static table built once per process.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public class SecurityAlgorithmProvider
    {
        private static readonly Dictionary<SecurityAlgorithm, string> Translations;

        static SecurityAlgorithmProvider()
        {
            Translations = new Dictionary<SecurityAlgorithm, string>();
            // Auto is shown with the "auto" text and is also offered as a choice.
            Translations.Add(SecurityAlgorithm.Auto, "SecurityModeAuto");
            Translations.Add(SecurityAlgorithm.Basic128Rsa15, "SecurityModeBasic128Rsa15");
            Translations.Add(SecurityAlgorithm.Basic256, "SecurityModeBasic256");
            Translations.Add(SecurityAlgorithm.Basic256Sha256, "SecurityModeBasic256Sha256");
            Translations.Add(SecurityAlgorithm.Https, "SecurityModeHttps");
            Translations.Add(SecurityAlgorithm.None, "SecurityModeNone");
        }

        /// <summary>
        /// One item is produced for each entry added above, six in total. Only values in the table
        /// can appear.
        /// </summary>
        public IEnumerable<SelectListItem> All()
        {
            var returnValue = new List<SelectListItem>();
            foreach (var translation in Translations)
            {
                // The text comes from the key and the value from the member name. For example,
                // Basic256Sha256 becomes an item whose value is "Basic256Sha256".
                var selectListItem = new SelectListItem(EnumTranslationProvider.Translate(translation.Value), translation.Key.ToString());
                returnValue.Add(selectListItem);
            }
            return returnValue;
        }

        public string Translate(SecurityAlgorithm value)
        {
            // Values missing from the table throw KeyNotFoundException instead of returning empty
            // text.
            var key = Translations[value];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
