/*
 * Turns OperatingMode values into display text: a static table holds one translation key per
 * value, All builds drop-down items from every entry, and Translate(value) translates a single
 * value's key.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    /// <summary>
    /// Maps each OperatingMode value to a translation key for drop-downs and single-value display.
    /// </summary>
    public sealed class OperatingModeProvider
    {
        private static readonly Dictionary<OperatingMode, string> Translations;

        static OperatingModeProvider()
        {
            Translations = new Dictionary<OperatingMode, string>();

            // Add throws on a repeated key, so listing a mode twice makes the static constructor
            // fail.
            Translations.Add(OperatingMode.SequenceController,  "OperatingModeSequenceController");
            Translations.Add(OperatingMode.Fieldbus,            "OperatingModeFieldbus");
            Translations.Add(OperatingMode.ExternalController,  "OperatingModeExternalController");
        }

        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                // The option value is the enum member name, for example "Fieldbus", so a posted
                // form value can bind back to OperatingMode.
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(OperatingMode value)
        {
            // The indexer throws KeyNotFoundException for any mode not added in the static
            // constructor.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
